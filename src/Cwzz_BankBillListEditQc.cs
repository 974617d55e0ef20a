/*
 * Query-condition dialog built on the inherited input form. The designer step hooks the inherited
 * OK and default buttons. OK closes the form only after the base class builds the condition
 * string, and the default button restores the input controls.
 */
#region 公共引用的名称空间

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;

#endregion

namespace ZENLEREX.Client.Cwzz
{
	/// <summary>
	///Cwzz_BankBillListEditQc 的窗体界面代码
	/// </summary>
	public class Cwzz_BankBillListEditQc : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		/// <summary>
		///	描述: 窗体设计器变量
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		///	描述: 窗体构造函数
		/// </summary>
		public Cwzz_BankBillListEditQc()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		///	描述: 释放正在使用的资源
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The designer code here never assigns components, so it stays null and this check
				// keeps Dispose from dereferencing it.
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		///	描述: 窗体设计器支持所需的方法 - 不要使用代码编辑器修改
		/// </summary>
		private void InitializeComponent()
		{
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.InputControlsStylesCode = "Cwzz_BankBillListEditQc";
			this.Name = "Cwzz_BankBillListEditQc";
			this.StateExplain = false;
			this.Text = "查询条件";
		}
		#endregion

		/// <summary>
		///	描述: 确定按钮，生成查询条件后关闭窗体
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// When building the condition string returns false, the form stays open with the
			// user's inputs left in place.
			if(CreateQueryConditionString())
				this.Close();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			// Hands the whole reset to the base form's input-restore routine.
			InputControlResume();
		}
	}
}
