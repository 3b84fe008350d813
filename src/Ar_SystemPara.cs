/*
 * A Windows Forms input screen for system parameters, built on a common input base form that holds
 * the controls and operation state. On load it forces browse state and runs the server query
 * object, loading the result into the inputs; if that query fails, the form is marked as not
 * allowing operation. Save validates the inputs, fills a parameter DataSet for the insert object
 * and sends it through the shared web service. On success it re-queries to refresh the base form's
 * query data, and on failure it shows the server's exception message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using System.Runtime.Remoting;

namespace ZENLEREX.Client.Ar
{
	/// <summary>
	/// Ar_SystemPara 的摘要说明。
	/// </summary>
	public class Ar_SystemPara : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
        /// <summary>
        /// Designer container; it stays null unless components are added to it, which is why
        /// Dispose checks it first.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public Ar_SystemPara()
		{
            InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			// Runs whether or not disposing is true, so the base form always releases its own
			// resources.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.CancelOperationButton.Location = new System.Drawing.Point(330, 14);
            this.CancelOperationButton.Name = "CancelOperationButton";
            this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
            this.SaveButton.Location = new System.Drawing.Point(248, 14);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(410, 271);
            this.InputControlsStylesCode = "Ar_SystemPara";
            this.Name = "Ar_SystemPara";
            this.ServerInsertOperationObjectCode = "Ar_SystemPara_Insert";
            this.ServerQueryOperationObjectCode = "Ar_SystemPara_Query";
            this.Text = "FrmCommonlyInput---新增";
            this.OperationStateChange += new System.EventHandler(this.Ar_SystemPara_OperationStateChange);
            this.Load += new System.EventHandler(this.Ar_SystemPara_Load);
		}
		#endregion


        /// <summary>
        /// 保存操作
        /// </summary>
        /// <returns>保存完毕返回为True,反之为False</returns>
        private bool SaveOperation()
        {
            // Becomes true only when the server Execute call succeeds.
            bool OperationIsOk = false;
            DataSet InDataSet;  //定义增删改传入的参数集对象
            DataSet OutDataSet; //定义更改传出的参数集对象

            //1.执行录入数据有效性检查
            if (!this.CommonlyInputDataValidity())
            {
                // Validation failure returns before any parameter set is built or any server call
                // is made.
                return false;
            }

            //2.调用后台对象执行增删改操作
            //1)设置传到后台参数
            OutDataSet = null;
            
            // The parameter set is shaped by the insert object code, then filled from the base
            // form's input controls.
            InDataSet = (new AccessDataSet()).CreatInDataSet(this.ServerInsertOperationObjectCode);
            this.CommonlyInputGetData(InDataSet);
            //2)调用后台对象执行操作
            if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
            {
                //如果有查询操作对象，则更改查询条件重新查询一次
                if (QueryData != null)
                {
                    // This block runs only when the base form already holds query data; the main
                    // table of the new result replaces it.
                    this.UpdateQueryCondition();
                    DataSet OutQueryDataSet;
                    // If this re-query fails, QueryOperation has already shown its error, but the
                    // save still counts as successful.
                    if (QueryOperation(this.ServerQueryOperationObjectCode, out OutQueryDataSet))
                        this.UpdateQueryData(OutQueryDataSet.Tables[this.MainTableName]);
                }
                OperationIsOk = true;
                MessageWindow.Show("保存完毕！", StaticVariable.MessageBoxTitle, 
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                //操作失败
                MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                StaticVariable.MessageBoxTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error); 
            }
            // True means the insert succeeded on the server, whatever happened in the refresh
            // query.
            return OperationIsOk;
        }

        
        /// <summary>
        /// 浏览操作
        /// </summary>
        /// <returns>浏览成功返回True,反之返回False</returns>
        private bool BrowseOperation()
        {
            DataSet OutQueryDataSet;
            // The browse query sends only the object code, with no values taken from the inputs.
            if (QueryOperation(this.ServerQueryOperationObjectCode, out OutQueryDataSet))
            {
                if (OutQueryDataSet.Tables[this.MainTableName].Rows.Count == 0)
                {
                }
                // The whole result set is passed on, so an empty main table still returns true.
                this.CommonlyInputBrowseData(OutQueryDataSet);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 查询操作
        /// </summary>
        /// <param name="ObjectCode">服务器查询对象代码</param>
        /// <param name="OutDataSet">查询到的数据</param>
        /// <returns>查询成功返回true，反则返回false</returns>
        private bool QueryOperation(string ObjectCode, out DataSet OutDataSet)
        {
            DataSet InDataSet = (new AccessDataSet()).CreatInDataSet(ObjectCode);

            if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, out OutDataSet))
            {
                // The request set is disposed on both branches; the returned set goes to the
                // caller.
                InDataSet.Dispose();
                return true;
            }
            else
            {
                InDataSet.Dispose();
                MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                    StaticVariable.MessageBoxTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        private void Ar_SystemPara_Load(object sender, System.EventArgs e)
        {
            // The state is forced to browse, so the following condition always holds and the
            // browse query runs on every load.
            this.OperationState = (int)UsedOperationState.BrowseOperation;
            //浏览新增或复制数据
            if (this.OperationState == (int)UsedOperationState.BrowseOperation || this.OperationState == (int)UsedOperationState.DeleteOperation || this.Copy)
                if (!this.BrowseOperation())//当操作不成功时，不让操作该界面
                    this.IsAllowOperation = false;//如果操作不成功，就不允许相应的操作
            // The title is set after the browse attempt, whether or not it succeeded.
            this.Text = "基本科目";
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // After a successful save, create state keeps the form open for the next entry, and
            // any other state closes it.
            if (SaveOperation())
            {
                if (this.OperationState == (int)UsedOperationState.CreateOperation)
                {
                    //如果是新增状态，保存完成后应该切换自增状态
                    this.OperationState = (int)UsedOperationState.CreateOperation;
                }
                else
                    Close();
            }
        }

        private void CancelOperationButton_Click(object sender, System.EventArgs e)
        {
            // Closes without saving or validating.
            Close();
        }

        /// <summary>
        /// Save is only ever disabled here and is not re-enabled when the state leaves delete.
        /// </summary>
        private void Ar_SystemPara_OperationStateChange(object sender, System.EventArgs e)
        {
            //删除操作状态，保存按钮应该不能使用
            if (this.OperationState == (int)UsedOperationState.DeleteOperation)
                this.SaveButton.Enabled = false;
        }

    }
}
