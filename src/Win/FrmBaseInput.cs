/*
 * Base for entry forms with a style-built header and a GridInput. CommonlyInputInitialize must run
 * after the grid is in Controls: it builds read-only header inputs, gives the grid its Column
 * styles and state, and forwards the grid's BeforeInsertRow as InputGridBeforeInsertRow. Page
 * setup, preview and print each build a PrintDocument through CreatePrintDocument. BeginPrint
 * resets a row cursor, and each PrintPage call draws a title, a caption line and as many data rows
 * as fit, continuing from that cursor. F1 shows the Help text for the style code.
 */
#region 公共引用的名称空间

using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

#endregion

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 录入窗体: 按控件组样式建立表头和网格列, 打印网格, F1 显示帮助
	/// </summary>
	public class FrmBaseInput : Form
	{
		/// <summary>
		/// Static, so page settings chosen for a style code apply to later prints by any form with
		/// that code until the process ends.
		/// </summary>
		private static Hashtable _PageSettings = new Hashtable();
		private GridInput _GridInput;
		private string _StylesCode;
		/// <summary>
		/// Survives between PrintPage calls so each page resumes at the first row the previous page
		/// could not fit.
		/// </summary>
		private int _PrintRow;

		/// <summary>
		/// 网格插入行之前, Cancel 取消插入
		/// </summary>
		public event GridInput.RowEventHandler InputGridBeforeInsertRow;

		public FrmBaseInput()
		{
			// Lets F1 reach OnKeyDown while a child control has focus.
			KeyPreview = true;
		}

		/// <summary>
		/// 状态说明
		/// </summary>
		public bool StateExplain { get; set; }

		/// <summary>
		///	描述: 按样式编码建立表头各项, 设置网格列, 把操作状态交给网格
		/// </summary>
		protected void CommonlyInputInitialize(string stylesCode, int operationState)
		{
			_StylesCode = stylesCode;
			foreach (MyInputText input in InputControlsStyles.CreateInputControls(this, stylesCode))
				input.ReadOnly = true;
			// Only top-level controls are searched; with no grid there, _GridInput stays null and
			// the next line throws.
			foreach (Control control in Controls)
				if (control is GridInput)
					_GridInput = (GridInput)control;
			// Setting StylesData rebuilds the columns and reloads the rows already held.
			_GridInput.StylesData = InputControlsStyles.Select("Column", stylesCode);
			_GridInput.OperationState = operationState;
			_GridInput.BeforeInsertRow += new GridInput.RowEventHandler(GridInput_BeforeInsertRow);
		}

		private void GridInput_BeforeInsertRow(object sender, GridInput.RowChangeEventArgs e)
		{
			// The same args object is passed on, so a handler setting Cancel stops the grid's
			// insert.
			if (InputGridBeforeInsertRow != null)
				InputGridBeforeInsertRow(this, e);
		}

		/// <summary>
		///	描述: 页面设置, 按样式编码保存
		/// </summary>
		protected void PrintSetupOperation(string stylesCode)
		{
			PageSetupDialog dialog = new PageSetupDialog();
			// The dialog edits a throwaway document's settings; they are kept only when the user
			// presses OK.
			dialog.Document = CreatePrintDocument(stylesCode, null);
			if (dialog.ShowDialog() == DialogResult.OK)
				_PageSettings[stylesCode] = dialog.PageSettings;
		}

		/// <summary>
		///	描述: 打印预览, title 的文本为标题
		/// </summary>
		protected void PrintViewOperation(string stylesCode, Control title)
		{
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = CreatePrintDocument(stylesCode, title);
			dialog.ShowDialog();
		}

		/// <summary>
		///	描述: 打印, title 的文本为标题
		/// </summary>
		protected void PrintOperation(string stylesCode, Control title)
		{
			PrintDialog dialog = new PrintDialog();
			dialog.Document = CreatePrintDocument(stylesCode, title);
			if (dialog.ShowDialog() == DialogResult.OK)
				dialog.Document.Print();
		}

		private PrintDocument CreatePrintDocument(string stylesCode, Control title)
		{
			PrintDocument document = new PrintDocument();
			if (_PageSettings[stylesCode] != null)
				document.DefaultPageSettings = (PageSettings)_PageSettings[stylesCode];
			// Without a title control the form's caption becomes the document name, which
			// PrintPage prints as the title.
			document.DocumentName = title == null ? Text : title.Text;
			document.BeginPrint += new PrintEventHandler(PrintDocument_BeginPrint);
			document.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
			return document;
		}

		private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			// Starting at the first data row here lets a preview and then a print, or any second
			// pass, begin from the top again.
			_PrintRow = _GridInput.Rows.Fixed;
		}

		/// <summary>
		///	描述: 一页: 标题, 可见列的标题, 其后有数据的行
		/// </summary>
		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle bounds = e.MarginBounds;
			// Rows are spaced at 1.5 times the font height: a font 12 units high gives rows 18
			// apart.
			float lineHeight = Font.GetHeight(e.Graphics) * 1.5f;
			using (Font titleFont = new Font(Font.FontFamily, 16, FontStyle.Bold))
				e.Graphics.DrawString(((PrintDocument)sender).DocumentName, titleFont, Brushes.Black, bounds.Left, bounds.Top);
			// The caption line goes two row heights below the top margin, below the title; with
			// 18-unit rows it is at Top + 36 and the first data row at Top + 54.
			float y = bounds.Top + lineHeight * 2;
			PrintGridLine(e.Graphics, 0, bounds.Left, y);
			for (y += lineHeight; _PrintRow < _GridInput.Rows.Count; _PrintRow++)
			{
				if (!_GridInput.IsDataRow(_PrintRow))
					continue;
				if (y + lineHeight > bounds.Bottom)
				{
					// _PrintRow is not advanced, so the row that did not fit opens the next page
					// under a fresh caption line; when the loop ends, HasMorePages stays false and
					// the job ends.
					e.HasMorePages = true;
					return;
				}
				PrintGridLine(e.Graphics, _PrintRow, bounds.Left, y);
				y += lineHeight;
			}
		}

		/// <summary>
		///	描述: 打印网格一行的可见列, 固定行为列标题
		/// </summary>
		private void PrintGridLine(Graphics graphics, int row, float x, float y)
		{
			foreach (DataGridViewColumn column in _GridInput.Columns)
			{
				if (!column.Visible)
					continue;
				// A row number below Fixed prints captions, which is how row 0 above yields the
				// caption line; an empty cell prints as "". Columns advance by their on-screen
				// width taken in printer units of 1/100 inch.
				string text = row < _GridInput.Rows.Fixed ? column.HeaderText : Convert.ToString(_GridInput[row, column.Name]);
				graphics.DrawString(text, Font, Brushes.Black, x, y);
				x += column.Width;
			}
		}

		/// <summary>
		///	描述: F1 显示本窗口的帮助
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Nothing happens before CommonlyInputInitialize sets _StylesCode; a style code with
			// no Help row throws on [0].
			if (e.KeyCode == Keys.F1 && _StylesCode != null)
				MessageWindow.Show(InputControlsStyles.Select("Help", _StylesCode)[0]["Text"].ToString(), "帮助", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
