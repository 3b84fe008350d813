using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 客户端共用的静态变量。
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 应用服务器的 Web 服务，由程序启动时设置。
		/// </summary>
		public static WebService sZENLEREXWebService;

		/// <summary>
		/// 消息框的标题。
		/// </summary>
		public static string MessageBoxTitle = "系统提示";
	}

	/// <summary>
	/// 生成传到后台的参数集。
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 建立传入参数集，其名称即服务器操作对象代码。
		/// </summary>
		/// <param name="ObjectCode">服务器操作对象代码</param>
		/// <returns>新的参数集</returns>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			return new DataSet(ObjectCode);
		}
	}

	/// <summary>
	/// 消息窗口。
	/// </summary>
	public class MessageWindow
	{
		/// <summary>
		/// 显示消息框。
		/// </summary>
		/// <returns>用户的选择</returns>
		public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			return MessageBox.Show(Text, Caption, Buttons, Icon);
		}
	}
}
