/*
 * Entry grid whose public row numbers count Rows.Fixed leading rows, so row r is GridRows[r -
 * Rows.Fixed]. StylesData builds the columns, then GridDataSource copies a DataTable's values into
 * rows, which are not bound to it, and appends blank rows. OnCellBeginEdit records a cell's text.
 * OnCellEndEdit compares it, marks the row in Tag, raises CellEditChange and keeps a blank row at
 * the end. OnCurrentCellChanged raises RowEditChange when the user leaves a marked row, unmarking
 * it unless the handler cancels. _Loading keeps reloads from looking like row changes.
 */
#region 公共引用的名称空间

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

#endregion

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 录入网格: 显示 GridDataSource 的各行, 其后为新行的空行; 离开用户改过的行时引发 RowEditChange
	/// </summary>
	public class GridInput : C1FlexGrid
	{
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
		/// <summary>
		/// Same signature as RowChangeEventHandler; only BeforeInsertRow uses it.
		/// </summary>
		public delegate void RowEventHandler(object sender, RowChangeEventArgs e);

		/// <summary>
		/// 行事件参数, Cancel 取消该操作
		/// </summary>
		public class RowChangeEventArgs : EventArgs
		{
			public int Row;
			public string ColumnName;
			public bool Cancel;

			public RowChangeEventArgs(int row, string columnName)
			{
				Row = row;
				ColumnName = columnName;
			}
		}

		/// <summary>
		/// 离开用户改过的行
		/// </summary>
		public event RowChangeEventHandler RowEditChange;

		/// <summary>
		/// 用户改了单元
		/// </summary>
		public event RowChangeEventHandler CellEditChange;

		/// <summary>
		/// 插入行之前
		/// </summary>
		public event RowEventHandler BeforeInsertRow;

		private DataTable _GridDataSource;
		private DataRow[] _StylesData;
		private bool _Loading;
		/// <summary>
		/// The row the user was last on, compared with CurrentRow to tell when a row is left.
		/// </summary>
		private DataGridViewRow _CurrentRow;
		/// <summary>
		/// Text of the cell as editing began, used to tell a real change from a retyped value.
		/// </summary>
		private string _EditValue;

		public Image CellButtonImage { get; set; }
		public string[] Colmns { get; set; }
		public bool CopyOperation { get; set; }
		/// <summary>
		/// Count of blank rows appended after the data; at least one is always added.
		/// </summary>
		public int DataRows { get; set; }
		/// <summary>
		/// Name given to the table GetGridRowData returns.
		/// </summary>
		public string DataTableName { get; set; }
		public int FixedRowHeigth { get; set; }
		public string GridStylesCode { get; set; }
		public int OperationState { get; set; }
		public bool Print { get; set; }
		public bool ReferenceDataOperation { get; set; }
		public bool Resume { get; set; }
		public bool ReturnData { get; set; }
		public int RowHeigth { get; set; }
		public string SelectColumnName { get; set; }
		public bool ShowDelete { get; set; }
		public bool ShowErrMessage { get; set; }
		public bool ShowFixedRowInput { get; set; }
		public bool ShowInsert { get; set; }
		public bool ShowSelectColumn { get; set; }
		public bool ShowSumGrid { get; set; }
		public DataTable StylesDataColmns { get; set; }
		public DataSet StylesDatas { get; set; }
		public Color SumGridBackColor { get; set; }
		public string SumLabel { get; set; }

		/// <summary>
		/// 网格列样式(Name, Caption, Width, Visible), 设置时建立各列
		/// </summary>
		public DataRow[] StylesData
		{
			get{ return _StylesData; }
			set
			{
				_StylesData = value;
				// Null keeps the existing columns.
				if (value == null)
					return;
				Columns.Clear();
				foreach (DataRow style in value)
				{
					DataGridViewColumn column = Columns[Columns.Add(style["Name"].ToString(), style["Caption"].ToString())];
					column.Width = int.Parse(style["Width"].ToString());
					column.Visible = style["Visible"].ToString() == "True";
				}
				// Reloads the held data so rows get values in the new columns.
				GridDataSource = _GridDataSource;
			}
		}

		/// <summary>
		/// 网格数据: 按列名显示各行, 其后 DataRows 个空行
		/// </summary>
		public DataTable GridDataSource
		{
			get{ return _GridDataSource; }
			set
			{
				_GridDataSource = value;
				// Rows can't exist without columns, so the data is only stored and shows up once
				// StylesData is set.
				if (ColumnCount == 0)
					return;
				_Loading = true;
				GridRows.Clear();
				if (value != null)
					foreach (DataRow dataRow in value.Rows)
					{
						DataGridViewRow row = GridRows[GridRows.Add()];
						// Only columns in both grid and table get values; other cells stay empty
						// and extra table columns are ignored.
						foreach (DataGridViewColumn column in Columns)
							if (value.Columns.Contains(column.Name))
								row.Cells[column.Index].Value = dataRow[column.Name];
					}
				// Three data rows with DataRows 0 give one blank row, so GridRows ends with four.
				GridRows.Add(Math.Max(DataRows, 1));
				_Loading = false;
				// New baseline, so the first move after a reload does not count as leaving a row.
				_CurrentRow = CurrentRow;
			}
		}

		/// <summary>
		/// 固定行数加上有数据的行数
		/// </summary>
		public int AvailabilityDataRows
		{
			get
			{
				// Counting starts at Rows.Fixed, so one fixed row and two data rows give 3.
				int rows = Rows.Fixed;
				for (int row = Rows.Fixed; row < Rows.Count; row++)
					if (IsDataRow(row))
						rows++;
				return rows;
			}
		}

		/// <summary>
		///	描述: 该行是否有数据
		/// </summary>
		public bool IsDataRow(int row)
		{
			foreach (DataGridViewColumn column in Columns)
				if (this[row, column.Name] != null)
					return true;
			return false;
		}

		/// <summary>
		///	描述: 在 row 处插入空行, 当前行号不变; BeforeInsertRow 可以取消
		/// </summary>
		public void InsertRow(int row)
		{
			RowChangeEventArgs e = new RowChangeEventArgs(row, null);
			if (BeforeInsertRow != null)
				BeforeInsertRow(this, e);
			if (e.Cancel)
				return;
			// The insert pushes the current row down; resetting Row makes the new blank row
			// current at the same number.
			bool current = Row == row;
			GridRows.Insert(row - Rows.Fixed, 1);
			if (current)
				Row = row;
		}

		/// <summary>
		///	描述: 删除行, 最后一行有数据时在其后加空行
		/// </summary>
		public void DelRow(int row)
		{
			// Forgetting the row about to go means its removal raises no RowEditChange for it.
			if (GridRows[row - Rows.Fixed] == _CurrentRow)
				_CurrentRow = null;
			GridRows.RemoveAt(row - Rows.Fixed);
			// Keeps a blank row at the end; the append goes through InsertRow, so a
			// BeforeInsertRow handler can cancel it.
			if (GridRows.Count == 0 || IsDataRow(Rows.Count - 1))
				InsertRow(Rows.Count);
		}

		/// <summary>
		///	描述: 一行数据, 含网格的每一列; 空单元取窗体上同名控件的文本
		/// </summary>
		public DataTable GetGridRowData(int row)
		{
			// A one-row table with a string column for every grid column, hidden ones included.
			DataTable data = new DataTable(DataTableName);
			foreach (DataGridViewColumn column in Columns)
				data.Columns.Add(column.Name);
			DataRow dataRow = data.NewRow();
			foreach (DataGridViewColumn column in Columns)
			{
				// Header inputs carry column names, so an empty cell such as AccCode on a new line
				// takes the header's text.
				Control control = CommonFunction.FindControl(FindForm(), column.Name);
				if (this[row, column.Name] != null)
					dataRow[column.Name] = this[row, column.Name];
				else if (control != null)
					dataRow[column.Name] = control.Text;
			}
			data.Rows.Add(dataRow);
			return data;
		}

		private DataGridViewRowCollection GridRows
		{
			get{ return ((DataGridView)this).Rows; }
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			base.OnCellBeginEdit(e);
			// e.RowIndex counts from the first data row, hence the + Rows.Fixed.
			_EditValue = Convert.ToString(this[e.RowIndex + Rows.Fixed, Columns[e.ColumnIndex].Name]);
		}

		/// <summary>
		///	描述: 用户改了单元: 标记该行, 引发 CellEditChange, 在最后一行录入时加空行
		/// </summary>
		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			base.OnCellEndEdit(e);
			int row = e.RowIndex + Rows.Fixed;
			// Compared as text, so retyping "200" over "200" raises nothing.
			if (Convert.ToString(this[row, Columns[e.ColumnIndex].Name]) == _EditValue)
				return;
			// Stays marked until a RowEditChange handler accepts the row.
			GridRows[e.RowIndex].Tag = true;
			if (CellEditChange != null)
				CellEditChange(this, new RowChangeEventArgs(row, Columns[e.ColumnIndex].Name));
			// Typing in the last row appends another, so there is always a blank row to type into.
			if (row == Rows.Count - 1)
				InsertRow(Rows.Count);
		}

		/// <summary>
		///	描述: 离开改过的行时引发 RowEditChange; 取消时该行仍为改过
		/// </summary>
		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (_Loading)
				return;
			DataGridViewRow leftRow = _CurrentRow;
			// Set before raising the event, so a handler that moves the current cell back
			// re-enters with an unmarked row and raises nothing.
			_CurrentRow = CurrentRow;
			// No event on the first move, when moving between cells of one row, for an unmarked
			// row, or with no handler, in which case the mark stays.
			if (leftRow == null || leftRow == CurrentRow || leftRow.Tag == null || RowEditChange == null)
				return;
			RowChangeEventArgs args = new RowChangeEventArgs(leftRow.Index + Rows.Fixed, null);
			RowEditChange(this, args);
			// A cancelled row stays marked, so leaving it again raises the event again.
			if (!args.Cancel)
				leftRow.Tag = null;
			// Read again because the handler may have moved the current cell, for example back to
			// the refused row.
			_CurrentRow = CurrentRow;
		}
	}
}
