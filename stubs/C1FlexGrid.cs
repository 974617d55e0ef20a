// Stand-in for the ComponentOne grid C1.Win.C1FlexGrid, which no registry serves: a DataGridView
// underneath does the display and editing, and only the members that this program calls are here.
// Row 0 is the fixed caption row (the DataGridView's column headers); data rows start at 1.
using System;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// 合并方式
	/// </summary>
	public enum AllowMergingEnum
	{
		None,
		FixedOnly
	}

	/// <summary>
	/// 排序方式
	/// </summary>
	public enum AllowSortingEnum
	{
		None,
		SingleColumn
	}

	/// <summary>
	/// 回车键动作
	/// </summary>
	public enum KeyActionEnum
	{
		None,
		MoveDown
	}

	/// <summary>
	/// 行列事件参数
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		public int Row;
		public int Col;
		public bool Cancel;

		public RowColEventArgs(int row, int col)
		{
			Row = row;
			Col = col;
		}
	}

	public delegate void RowColEventHandler(object sender, RowColEventArgs e);

	/// <summary>
	/// 网格的行集合: Count 含固定行
	/// </summary>
	public class RowCollection
	{
		private DataGridView _Grid;

		public RowCollection(DataGridView grid)
		{
			_Grid = grid;
		}

		/// <summary>
		/// 固定行数
		/// </summary>
		public int Fixed
		{
			get{ return 1; }
		}

		/// <summary>
		/// 行数(含固定行); 没有列时不能加行
		/// </summary>
		public int Count
		{
			get{ return _Grid.Rows.Count + Fixed; }
			set
			{
				if (_Grid.ColumnCount > 0)
					_Grid.RowCount = value - Fixed;
			}
		}

		/// <summary>
		/// 行高
		/// </summary>
		public int DefaultSize
		{
			get{ return _Grid.RowTemplate.Height; }
			set{ _Grid.RowTemplate.Height = value; }
		}
	}

	/// <summary>
	/// 网格
	/// </summary>
	public class C1FlexGrid : DataGridView
	{
		private RowCollection _Rows;

		public AllowMergingEnum AllowMerging;
		public AllowSortingEnum AllowSorting;
		public string ColumnInfo;
		public KeyActionEnum KeyActionEnter;

		/// <summary>
		/// 开始编辑单元前, Cancel 不进入编辑
		/// </summary>
		public event RowColEventHandler BeforeEdit;

		public C1FlexGrid()
		{
			_Rows = new RowCollection(this);
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
		}

		public new RowCollection Rows
		{
			get{ return _Rows; }
		}

		/// <summary>
		/// 可否编辑
		/// </summary>
		public bool AllowEditing
		{
			get{ return !ReadOnly; }
			set{ ReadOnly = !value; }
		}

		/// <summary>
		/// 当前行, 0 为固定行(没有当前单元)
		/// </summary>
		public int Row
		{
			get{ return CurrentCell == null ? 0 : CurrentCell.RowIndex + Rows.Fixed; }
			set
			{
				if (value < Rows.Fixed)
				{
					CurrentCell = null;
					return;
				}
				int col = CurrentCellAddress.X;
				for (int i = 0; col < 0; i++)
					if (Columns[i].Visible)
						col = i;
				CurrentCell = base[col, value - Rows.Fixed];
			}
		}

		/// <summary>
		/// 单元值, 空单元为 null
		/// </summary>
		public object this[int row, string columnName]
		{
			get
			{
				object value = base[columnName, row - Rows.Fixed].Value;
				if (value == null || value == DBNull.Value || value.ToString() == "")
					return null;
				return value;
			}
			set{ base[columnName, row - Rows.Fixed].Value = value; }
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (AllowSorting == AllowSortingEnum.None)
				e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
			base.OnColumnAdded(e);
		}

		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
		{
			if (BeforeEdit != null)
			{
				RowColEventArgs args = new RowColEventArgs(e.RowIndex + Rows.Fixed, e.ColumnIndex);
				BeforeEdit(this, args);
				e.Cancel = args.Cancel;
			}
			base.OnCellBeginEdit(e);
		}
	}
}

namespace C1.Win.C1FlexGrid.Util
{
	/// <summary>
	/// 使 using C1.Win.C1FlexGrid.Util 可以编译; 本程序不用其中的类
	/// </summary>
	internal class UtilNamespace
	{
	}
}
