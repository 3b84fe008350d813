/*
 * Builds a data-entry form whose text boxes come from the table in InputControlsStyles.xml named
 * by the style code, and that code is also the main table name. The style code must be set first,
 * because validation, copying input into a parameter set and showing query results all walk the
 * same InputControls list in style-row order. Each of these steps uses a box's Name as its column
 * name. OperationState only stores an int and raises OperationStateChange, and IsAllowOperation is
 * the Save button's enabled flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 录入窗体的操作状态。
	/// </summary>
	public enum UsedOperationState
	{
		CreateOperation,
		BrowseOperation,
		DeleteOperation
	}

	/// <summary>
	/// 通用录入窗体：按录入控件样式生成录入控件，带保存与取消按钮。
	/// </summary>
	public class FrmCommonlyInput : Form
	{
		protected Button SaveButton = new Button();
		protected Button CancelOperationButton = new Button();

		/// <summary>
		/// 服务器新增操作对象代码。
		/// </summary>
		public string ServerInsertOperationObjectCode;

		/// <summary>
		/// 服务器查询操作对象代码。
		/// </summary>
		public string ServerQueryOperationObjectCode;

		/// <summary>
		/// 是否为复制数据。
		/// </summary>
		public bool Copy;

		/// <summary>
		/// 最近浏览的数据。
		/// </summary>
		public DataTable QueryData;

		/// <summary>
		/// 操作状态改变时发生。
		/// </summary>
		public event EventHandler OperationStateChange;

		private string StylesCode;
		/// <summary>
		/// Raw int with no range check; callers cast UsedOperationState values into it.
		/// </summary>
		private int State;
		/// <summary>
		/// Never cleared, so setting a second style code appends its rows below the first ones.
		/// </summary>
		private List<TextBox> InputControls = new List<TextBox>();

		public FrmCommonlyInput()
		{
			SaveButton.Text = "保存";
			CancelOperationButton.Text = "取消";
			Controls.Add(SaveButton);
			Controls.Add(CancelOperationButton);
		}

		/// <summary>
		/// 录入控件样式代码，设置时按样式文件生成录入控件，每行一个标题与文本框。
		/// </summary>
		public string InputControlsStylesCode
		{
			get { return StylesCode; }
			set
			{
				StylesCode = value;
				DataSet Styles = new DataSet();
				Styles.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
				// Tables[value] is null when the file has no table of that name, so the code must
				// match one.
				foreach (DataRow Style in Styles.Tables[value].Rows)
				{
					// Rows are 30 pixels apart starting at y 14: the third box (Count 2) sits at y
					// 74 and its caption at 77, 3 lower to line up with the box text.
					int Top = 14 + InputControls.Count * 30;
					Label Caption = new Label();
					Caption.Text = Style["Caption"].ToString();
					Caption.Location = new Point(12, Top + 3);
					Caption.AutoSize = true;
					TextBox Input = new TextBox();
					Input.Name = Style["FieldName"].ToString();
					// Tag keeps the caption so the blank-input message can name the field.
					Input.Tag = Caption.Text;
					Input.Location = new Point(100, Top);
					Input.Width = 130;
					Controls.Add(Caption);
					Controls.Add(Input);
					InputControls.Add(Input);
				}
			}
		}

		/// <summary>
		/// 主表名，即录入控件样式代码。
		/// </summary>
		public string MainTableName
		{
			get { return StylesCode; }
		}

		/// <summary>
		/// 操作状态，设置时引发 OperationStateChange。
		/// </summary>
		public int OperationState
		{
			get { return State; }
			set
			{
				// Fires on every set, even when the value is unchanged.
				State = value;
				if (OperationStateChange != null)
					OperationStateChange(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// 是否允许操作，不允许时保存按钮不能使用。
		/// </summary>
		public bool IsAllowOperation
		{
			get { return SaveButton.Enabled; }
			set { SaveButton.Enabled = value; }
		}

		/// <summary>
		/// 录入数据有效性检查：录入不能为空。
		/// </summary>
		/// <returns>有效返回True,反之为False</returns>
		protected bool CommonlyInputDataValidity()
		{
			// Checks the boxes in style order and stops at the first blank one; text made only of
			// whitespace counts as blank.
			foreach (TextBox Input in InputControls)
				if (Input.Text.Trim().Length == 0)
				{
					MessageWindow.Show(Input.Tag + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Input.Focus();
					return false;
				}
			return true;
		}

		/// <summary>
		/// 把录入的数据作为主表的一行加入传入参数集。
		/// </summary>
		protected void CommonlyInputGetData(DataSet InDataSet)
		{
			// Adding a second table with this name to the same set throws, so call this once per
			// parameter set.
			DataTable Table = InDataSet.Tables.Add(MainTableName);
			DataRow Row = Table.NewRow();
			foreach (TextBox Input in InputControls)
			{
				Table.Columns.Add(Input.Name);
				// Text is stored untrimmed, and a repeated FieldName makes Columns.Add throw.
				Row[Input.Name] = Input.Text;
			}
			Table.Rows.Add(Row);
		}

		/// <summary>
		/// 显示查询到的主表数据。
		/// </summary>
		protected void CommonlyInputBrowseData(DataSet OutDataSet)
		{
			// The out set must contain a table named MainTableName.
			UpdateQueryData(OutDataSet.Tables[MainTableName]);
		}

		/// <summary>
		/// 更改查询条件。
		/// </summary>
		protected virtual void UpdateQueryCondition()
		{
			// 查询对象不带条件时无须更改，带条件的窗体重写此方法。
		}

		/// <summary>
		/// 替换最近浏览的数据并显示其第一行，无数据时为空白。
		/// </summary>
		protected void UpdateQueryData(DataTable Table)
		{
			QueryData = Table;
			// Shows only the first row; no rows or an absent column leaves the box empty.
			foreach (TextBox Input in InputControls)
				Input.Text = Table.Rows.Count > 0 && Table.Columns.Contains(Input.Name) ? Table.Rows[0][Input.Name].ToString() : "";
		}
	}
}
