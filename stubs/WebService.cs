// 替身：代替无法取得的应用服务器及其 Web 服务。按传入参数集的名称（服务器操作对象代码）
// 执行 <表名>_Query（返回保存的表）与 <表名>_Insert（以传入的表替换保存的表），
// 各表保存在一个 XML 数据文件中。
using System;
using System.Data;
using System.IO;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 应用服务器 Web 服务的替身。
	/// </summary>
	public class WebService
	{
		/// <summary>
		/// 保存各表的数据文件，默认在程序旁边。
		/// </summary>
		public string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerData.xml");

		/// <summary>
		/// 执行传入参数集所指的服务器操作对象。
		/// </summary>
		/// <param name="InDataSet">传入参数集，名称为操作对象代码</param>
		/// <param name="OutDataSet">传出参数集；失败时含 Exception 表的 Message 列</param>
		/// <returns>成功返回True,反之为False</returns>
		public bool Execute(DataSet InDataSet, out DataSet OutDataSet)
		{
			OutDataSet = new DataSet();
			try
			{
				DataSet Data = new DataSet();
				if (File.Exists(DataFile))
					Data.ReadXml(DataFile, XmlReadMode.ReadSchema);
				string ObjectCode = InDataSet.DataSetName;
				string TableName = ObjectCode.Substring(0, Math.Max(ObjectCode.LastIndexOf('_'), 0));
				if (ObjectCode == TableName + "_Query")
				{
					OutDataSet.Tables.Add(Data.Tables.Contains(TableName) ? Data.Tables[TableName].Copy() : new DataTable(TableName));
					return true;
				}
				if (ObjectCode != TableName + "_Insert")
					throw new ArgumentException("未知的服务器操作对象：" + ObjectCode);
				if (Data.Tables.Contains(TableName))
					Data.Tables.Remove(TableName);
				Data.Tables.Add(InDataSet.Tables[TableName].Copy());
				Data.WriteXml(DataFile, XmlWriteMode.WriteSchema);
				return true;
			}
			catch (Exception Error)
			{
				OutDataSet.Tables.Add("Exception").Columns.Add("Message");
				OutDataSet.Tables["Exception"].Rows.Add(Error.Message);
				return false;
			}
		}
	}
}
