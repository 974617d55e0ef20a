#region 公共引用的名称空间

using System;
using System.Windows.Forms;

#endregion

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 输入框: 框架按控件组样式为每个输入项建立
	/// </summary>
	public class MyInputText : TextBox
	{
		/// <summary>
		/// 标题
		/// </summary>
		public string Caption;

		/// <summary>
		/// 默认值
		/// </summary>
		public string DefaultValue;

		/// <summary>
		/// 必须输入
		/// </summary>
		public bool Required;
	}

	/// <summary>
	/// 按钮
	/// </summary>
	public class XPButton : Button
	{
	}
}
