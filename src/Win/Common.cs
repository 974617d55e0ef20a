/*
 * Holds the helpers the forms share: process-wide statics set in Main, request DataSets for the
 * server, deep control lookup, message boxes and style-driven input building. InputControlsStyles
 * reads InputControlsStyles.xml on the first Select and caches it. Select returns the rows of one
 * table whose StylesCode matches, and CreateInputControls turns the Input rows into text boxes
 * with labels on a parent. Grid columns and F1 help read the Column and Help tables of the same
 * cache.
 */
#region 公共引用的名称空间

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.UserControl;
using ZENLEREX.WebService;

#endregion

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 全局变量
	/// </summary>
	public class StaticVariable
	{
		/// <summary>
		/// 消息框标题
		/// </summary>
		public static string MessageBoxTitle = "系统提示";

		/// <summary>
		/// 操作员编码
		/// </summary>
		public static string OperationUserCode = string.Empty;

		/// <summary>
		/// 应用服务器
		/// </summary>
		public static ZENLEREXWebService sZENLEREXWebService;
	}

	/// <summary>
	/// 服务器端数据交换
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		///	描述: 生成送往服务器的 DataSet, 其名称为要执行的服务器端对象代码
		/// </summary>
		public DataSet CreatInDataSet(string objectCode)
		{
			// The name alone selects the server object; callers add the request tables afterwards.
			return new DataSet(objectCode);
		}
	}

	/// <summary>
	/// 公共函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		///	描述: 在 parent 之下查找名为 name 的控件, 没有时返回 null
		/// </summary>
		public static Control FindControl(Control parent, string name)
		{
			// Passing true searches nested containers too, so an input inside a panel is found;
			// when several share the name, the first one found wins.
			Control[] controls = parent.Controls.Find(name, true);
			return controls.Length == 0 ? null : controls[0];
		}
	}

	/// <summary>
	/// 消息窗口
	/// </summary>
	public class MessageWindow
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}

	/// <summary>
	/// 控件组样式: 程序目录下 InputControlsStyles.xml 中各样式编码的输入框(Input), 网格列(Column)和帮助(Help)
	/// </summary>
	public class InputControlsStyles
	{
		/// <summary>
		/// Filled once and kept for the life of the process, so later edits to the XML file are not
		/// seen until restart.
		/// </summary>
		private static DataSet _Styles;

		/// <summary>
		///	描述: 样式编码在表 tableName 中的各行, 按文件中的顺序
		/// </summary>
		public static DataRow[] Select(string tableName, string stylesCode)
		{
			if (_Styles == null)
			{
				_Styles = new DataSet();
				// A missing file throws here; a table name the file lacks makes Tables[tableName]
				// null and the loop below throws.
				_Styles.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
			}
			ArrayList rows = new ArrayList();
			foreach (DataRow row in _Styles.Tables[tableName].Rows)
				if (row["StylesCode"].ToString() == stylesCode)
					rows.Add(row);
			return (DataRow[])rows.ToArray(typeof(DataRow));
		}

		/// <summary>
		///	描述: 在 parent 上建立样式编码的各输入框及其标题, 返回输入框
		/// </summary>
		public static MyInputText[] CreateInputControls(Control parent, string stylesCode)
		{
			DataRow[] styles = Select("Input", stylesCode);
			MyInputText[] inputs = new MyInputText[styles.Length];
			for (int i = 0; i < styles.Length; i++)
			{
				inputs[i] = new MyInputText();
				inputs[i].Name = styles[i]["Name"].ToString();
				inputs[i].Caption = styles[i]["Caption"].ToString();
				inputs[i].DefaultValue = styles[i]["DefaultValue"].ToString();
				// Only the exact text "True" counts, so "true" or "1" leaves the input optional;
				// Visible is read the same way.
				inputs[i].Required = styles[i]["Required"].ToString() == "True";
				inputs[i].Text = inputs[i].DefaultValue;
				inputs[i].Location = new Point(int.Parse(styles[i]["Left"].ToString()), int.Parse(styles[i]["Top"].ToString()));
				inputs[i].Width = int.Parse(styles[i]["Width"].ToString());
				inputs[i].TabIndex = i;
				// Added before the Visible check, so hidden inputs still exist and can be found by
				// name and read; they just get no label.
				parent.Controls.Add(inputs[i]);
				if (styles[i]["Visible"].ToString() != "True")
				{
					inputs[i].Visible = false;
					continue;
				}
				Label caption = new Label();
				caption.Text = inputs[i].Caption;
				caption.AutoSize = true;
				parent.Controls.Add(caption);
				// The label ends two pixels left of its input and sits three lower: an input at
				// Left 100 with a label 60 wide puts the label at x 38.
				caption.Location = new Point(inputs[i].Left - caption.PreferredWidth - 2, inputs[i].Top + 3);
			}
			return inputs;
		}
	}
}
