/*
 * Creates the shared web service first, then runs Ar_SystemPara as the main form.
 */
using System;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Ar
{
	/// <summary>
	/// 程序入口。
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			StaticVariable.sZENLEREXWebService = new WebService();
			Application.Run(new Ar_SystemPara());
		}
	}
}
