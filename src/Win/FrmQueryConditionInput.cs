/*
 * Base for query dialogs whose inputs come from InputControlsStyles. Setting
 * InputControlsStylesCode builds the inputs. Derived forms call CreateQueryConditionString to
 * check them and publish a QueryCondition table of Name and Value, and InputControlResume to
 * restore defaults.
 */
#region 公共引用的名称空间

using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

#endregion

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件录入窗体: 按控件组样式建立输入框, 确定时生成查询条件
	/// </summary>
	public class FrmQueryConditionInput : Form
	{
		protected XPButton OkButton;
		protected XPButton DefaultButton;
		private string _InputControlsStylesCode = string.Empty;
		private MyInputText[] _Inputs = new MyInputText[0];
		/// <summary>
		/// Stays null until a check passes; a failed check leaves any earlier condition in place.
		/// </summary>
		private DataSet _QueryCondition;

		public FrmQueryConditionInput()
		{
			OkButton = new XPButton();
			OkButton.Text = "确定";
			OkButton.SetBounds(166, 188, 75, 25);
			DefaultButton = new XPButton();
			DefaultButton.Text = "默认";
			DefaultButton.SetBounds(254, 188, 75, 25);
			Controls.Add(OkButton);
			Controls.Add(DefaultButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// 状态说明
		/// </summary>
		public bool StateExplain { get; set; }

		/// <summary>
		/// 控件组样式编码, 设置时建立该组的输入框
		/// </summary>
		public string InputControlsStylesCode
		{
			get{ return _InputControlsStylesCode; }
			set
			{
				_InputControlsStylesCode = value;
				// Each set adds a new group of inputs to the form and replaces _Inputs with it.
				_Inputs = InputControlsStyles.CreateInputControls(this, value);
			}
		}

		/// <summary>
		/// 查询条件: 表 QueryCondition(Name, Value), 未确定时为 null
		/// </summary>
		public DataSet QueryCondition
		{
			get{ return _QueryCondition; }
		}

		/// <summary>
		///	描述: 按输入框的顺序生成查询条件; 必须输入的为空时提示并返回 false
		/// </summary>
		protected bool CreateQueryConditionString()
		{
			DataTable condition = new DataTable("QueryCondition");
			condition.Columns.Add("Name");
			condition.Columns.Add("Value");
			foreach (MyInputText input in _Inputs)
			{
				// Whitespace counts as empty. The loop stops at the first empty required input in
				// tab order, so one try shows only one message and focuses that input.
				if (input.Required && input.Text.Trim() == "")
				{
					MessageWindow.Show(input.Caption + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					input.Focus();
					return false;
				}
				// Values are trimmed, so " 1002 " is sent as "1002"; each row's Name is the
				// input's name.
				condition.Rows.Add(new object[] {input.Name, input.Text.Trim()});
			}
			_QueryCondition = new DataSet();
			_QueryCondition.Tables.Add(condition);
			return true;
		}

		/// <summary>
		///	描述: 各输入框恢复默认值
		/// </summary>
		protected void InputControlResume()
		{
			foreach (MyInputText input in _Inputs)
				input.Text = input.DefaultValue;
		}
	}
}
