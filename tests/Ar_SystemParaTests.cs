/*
 * xUnit tests that drive Ar_SystemPara through its named controls. Each test uses a WebService
 * stub pointed at its own temporary data file, which the test seeds, damages or blocks to steer
 * what the stub returns. A Windows Forms timer closes every other open form and counts it in
 * Messages, so the tests assert how many messages appeared and whether the form closed. Dispose
 * stops the timer and deletes the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Client.Ar.Tests
{
	public class Ar_SystemParaTests : IDisposable
	{
		/// <summary>
		/// A new GUID per test instance, so tests never share data.
		/// </summary>
		private readonly string DataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
		private Timer Closer;
		private int Messages;

		public void Dispose()
		{
			Closer.Dispose();
			File.Delete(DataFile);
		}

		/// <summary>
		/// 像 Program 那样接上服务器替身并打开窗体；期间出现的消息框由定时器关闭并计数。
		/// </summary>
		private Ar_SystemPara Open()
		{
			// The service is static, so each Open repoints the whole process at this test's file.
			StaticVariable.sZENLEREXWebService = new WebService { DataFile = DataFile };
			// Created only once per test, so reopening the form within a test keeps one running
			// count.
			if (Closer == null)
			{
				Closer = new Timer { Interval = 200 };
				Closer.Tick += delegate
				{
					// ToArray snapshots the list, because Close changes OpenForms while it is
					// being walked.
					foreach (Form Other in Application.OpenForms.Cast<Form>().Where(F => !(F is Ar_SystemPara)).ToArray())
					{
						Messages++;
						Other.Close();
					}
				};
				Closer.Start();
			}
			Ar_SystemPara Form = new Ar_SystemPara();
			Form.Show();
			return Form;
		}

		/// <summary>
		/// Values go to the fields in this order, and any fields past the given values are left as
		/// they are.
		/// </summary>
		private static void Fill(Form Form, params string[] Values)
		{
			string[] Fields = { "ReceivableAccount", "AdvanceReceiptAccount", "SalesIncomeAccount", "TaxPayableAccount" };
			for (int i = 0; i < Values.Length; i++)
				Form.Controls[Fields[i]].Text = Values[i];
		}

		[Fact]
		public void OpenShowsTheStoredParameters()
		{
			DataSet Stored = new DataSet();
			// Only ReceivableAccount is stored, so the other boxes must show empty text.
			Stored.Tables.Add("Ar_SystemPara").Columns.Add("ReceivableAccount");
			Stored.Tables[0].Rows.Add("1122");
			// The schema is written because the stub reads with ReadSchema.
			Stored.WriteXml(DataFile, XmlWriteMode.WriteSchema);

			Ar_SystemPara Form = Open();

			Assert.Equal("基本科目", Form.Text);
			Assert.Equal("1122", Form.Controls["ReceivableAccount"].Text);
			Assert.Equal("", Form.Controls["TaxPayableAccount"].Text);
			Assert.True(Form.Controls["SaveButton"].Enabled);
			Assert.Equal(0, Messages);
			Form.Dispose();
		}

		[Fact]
		public void SaveStoresTheInputsAndCloses()
		{
			Ar_SystemPara Form = Open();
			Fill(Form, "1122", "2203", "6001", "2221");

			((Button)Form.Controls["SaveButton"]).PerformClick();

			Assert.True(Form.IsDisposed);
			Assert.Equal(1, Messages);
			// A fresh Open reads back what the save wrote to the same file.
			Form = Open();
			Assert.Equal("2203", Form.Controls["AdvanceReceiptAccount"].Text);
			Assert.Equal("2221", Form.Controls["TaxPayableAccount"].Text);
			Form.Dispose();
		}

		[Fact]
		public void SaveRefusesAnEmptyInput()
		{
			Ar_SystemPara Form = Open();
			// The second box is blank, so validation stops there and focuses it before anything is
			// sent.
			Fill(Form, "1122", "", "6001", "2221");

			((Button)Form.Controls["SaveButton"]).PerformClick();

			Assert.Equal(1, Messages);
			Assert.False(Form.IsDisposed);
			Assert.False(File.Exists(DataFile));
			Assert.True(Form.Controls["AdvanceReceiptAccount"].Focused);
			Form.Dispose();
		}

		[Fact]
		public void SaveRefusedByTheServerKeepsTheFormOpen()
		{
			// A directory at the file path makes File.Exists false, so the query returns an empty
			// table, while the insert's WriteXml throws and the stub returns false.
			Directory.CreateDirectory(DataFile);
			Ar_SystemPara Form = Open();
			Fill(Form, "1122", "2203", "6001", "2221");

			((Button)Form.Controls["SaveButton"]).PerformClick();

			Assert.Equal(1, Messages);
			Assert.False(Form.IsDisposed);
			Form.Dispose();
			Directory.Delete(DataFile);
		}

		[Fact]
		public void FailedQueryOnOpenDisablesSave()
		{
			// Text that is not XML makes the stub's ReadXml throw during the query on open.
			File.WriteAllText(DataFile, "damaged");

			Ar_SystemPara Form = Open();

			Assert.Equal(1, Messages);
			Assert.False(Form.Controls["SaveButton"].Enabled);
			Form.Dispose();
		}

		[Fact]
		public void CancelClosesTheForm()
		{
			Ar_SystemPara Form = Open();

			((Button)Form.Controls["CancelOperationButton"]).PerformClick();

			Assert.True(Form.IsDisposed);
		}

		[Fact]
		public void OperationStatesSetByTheCaller()
		{
			Ar_SystemPara Form = Open();
			// DeleteOperation is expected to leave Save disabled.
			Form.OperationState = (int)UsedOperationState.DeleteOperation;
			Assert.False(Form.Controls["SaveButton"].Enabled);
			Form.Dispose();

			Form = Open();
			// After CreateOperation a save still shows one message but leaves the form open.
			Form.OperationState = (int)UsedOperationState.CreateOperation;
			Fill(Form, "1122", "2203", "6001", "2221");
			((Button)Form.Controls["SaveButton"]).PerformClick();
			Assert.Equal(1, Messages);
			Assert.False(Form.IsDisposed);
			Form.Dispose();
		}
	}
}
