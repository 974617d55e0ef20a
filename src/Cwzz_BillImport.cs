/*
 * Query-condition form for importing a bank statement. It adds a browse button beside the
 * inherited inputs. The button lets the user pick an .xls file and writes the path into the input
 * control named ImportSource. On OK, the form closes only after the base class has built the
 * condition string from those inputs.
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
	///Cwzz_BillImport 的窗体界面代码
	/// </summary>
	public class Cwzz_BillImport : ZENLEREX.Win.Frm.FrmQueryConditionInput
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// 24x24 browse button placed at (232, 88); its click handler fills the ImportSource input.
		/// </summary>
		private ZENLEREX.Win.UserControl.XPButton ImportSourceButton;

		/// <summary>
		///	描述: 窗体构造函数
		/// </summary>
		public Cwzz_BillImport()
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		///	描述: 窗体设计器支持所需的方法 - 不要使用代码编辑器修改
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cwzz_BillImport));
			this.ImportSourceButton = new ZENLEREX.Win.UserControl.XPButton();
			this.SuspendLayout();
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.ImportSourceButton.Location = new System.Drawing.Point(232, 88);
			this.ImportSourceButton.Name = "ImportSourceButton";
			this.ImportSourceButton.Size = new System.Drawing.Size(24, 24);
			this.ImportSourceButton.TabIndex = 12;
			this.ImportSourceButton.Text = "浏览";
			this.ImportSourceButton.Click += new System.EventHandler(this.ImportSourceButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.Controls.Add(this.ImportSourceButton);
			this.InputControlsStylesCode = "Cwzz_BillImport";
			this.Name = "Cwzz_BillImport";
			this.StateExplain = false;
			this.Controls.SetChildIndex(this.ImportSourceButton, 0);
			this.Controls.SetChildIndex(this.OkButton, 0);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		///	描述: 确定按钮，生成查询条件后关闭窗体
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// As in the other query forms, the form closes only when building the condition string
			// succeeds.
			if(CreateQueryConditionString())
				this.Close();
		}

		private void ImportSourceButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog myDlg = new OpenFileDialog();
			myDlg.Title = "引入银行对帐单";
			myDlg.Filter = "EXCEL文件(*.xls)|*.xls" ;
			myDlg.FilterIndex = 1;
			// If the dialog is cancelled, whatever text ImportSource already holds is left
			// unchanged.
			if(myDlg.ShowDialog() != DialogResult.OK)
				return;
			// The control is looked up by its name on this form, and the full path of the chosen
			// file is written into it.
			CommonFunction.FindControl(this,"ImportSource").Text = myDlg.FileName;
		}
	}
}
