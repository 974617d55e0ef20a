/*
 * Lets the user view and edit the bank bill rows of one account and accounting period in a grid,
 * and see that account's opening and closing balances. The query or import dialog sets the account
 * and period fields, and QueryOperation sends them to a server object that returns the rows, the
 * balances and a TranFlag value. Editing opens only after EditButton sees TranFlag "False" and
 * sets OperationStatus to 1. Each edited row is checked by the server's date check and then sent
 * as an insert or an update. Deletes and Excel imports go through other server objects.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZENLEREX.Win.Common;
using System.Drawing.Printing;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace ZENLEREX.Client.Cwzz
{
	public class Cwzz_BankBillListEdit : ZENLEREX.Win.Frm.FrmBaseInput
	{
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.ToolBar toolBarBase;
		private System.Windows.Forms.ToolBarButton PrintSetButton;
		private System.Windows.Forms.ToolBarButton PrintButton;
		private System.Windows.Forms.ToolBarButton PrintViewButton;
		private System.Windows.Forms.ToolBarButton toolBarButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		public System.Windows.Forms.ImageList imageListBase;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private ZENLEREX.Win.UserControl.GridInput gridInputAddRow;
		/// <summary>
		/// Account code, set only from a query or import dialog. QueryOperation, ImportOperation
		/// and ValiDate send it to the server.
		/// </summary>
		private string sAccCode;
		private string sAccName;
		/// <summary>
		/// Period text from the dialog. The first four characters are read as the year and the two
		/// at index 5 as the period, so a value shaped like YYYY-PP gives both numbers. A shorter
		/// string throws when parsed.
		/// </summary>
		private string sKjYearPeriod;
		private int iKjYear;
		private int iPeriod;
		/// <summary>
		/// Both balances come from the first row of the server's BalanceStart table, and
		/// RefreshBalance shows them.
		/// </summary>
		private decimal dBalanceStart;
		private decimal dBalanceEnd;
		private System.Windows.Forms.ToolBarButton EditButton;
		private System.Windows.Forms.ToolBarButton BalanceButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ImportButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton InsertButton;

		private bool IsFirstLoad = true;

		/// <summary>
		/// Starts as "True", so EditButton refuses editing until a query has returned TranFlag
		/// "False" for the current account and period.
		/// </summary>
		private string sTranFlag = "True";

		/// <summary>
		/// Code in this form tests only for 1, which means editable. Load and accepted dialogs set
		/// 2, and a refused edit sets 0.
		/// </summary>
		private int _OperationStatus;

		private System.ComponentModel.IContainer components = null;

		private string _InputControlsStylesCode = string.Empty;//控件组样式编码
		private string _ServerQueryOperationObjectCode = string.Empty;//Server端进行查询操作的对象代码
		private string _ServerInsertOperationObjectCode = string.Empty;//Server端进行插入操作的对象代码
		private string _ServerUpdateOperationObjectCode = string.Empty;//Server端更新操作的对象代码
		private string _ServerDelOperationObjectCode = string.Empty;//Server端进行删除操作的对象代码
		private string _ServerValiOperationObjectCode = string.Empty;//Server端验证操作的对象代码
		private string _ServerQueryBalanceOperationObjectCode = string.Empty;//Server端进行查询余额操作的对象代码
		private string _OperationColumnID = string.Empty;//表格操作唯一字段ID,要求网格列ID

		public Cwzz_BankBillListEdit()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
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
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cwzz_BankBillListEdit));
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
			this.PrintButton = new System.Windows.Forms.ToolBarButton();
			this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton = new System.Windows.Forms.ToolBarButton();
			this.EditButton = new System.Windows.Forms.ToolBarButton();
			this.InsertButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.BalanceButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.imageListBase = new System.Windows.Forms.ImageList(this.components);
			this.gridInputAddRow = new ZENLEREX.Win.UserControl.GridInput();
			this.ImportButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.toolBarBase);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(656, 42);
			this.panel1.TabIndex = 13;
			// 
			// toolBarBase
			// 
			this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																																									this.PrintSetButton,
																																									this.PrintButton,
																																									this.PrintViewButton,
																																									this.toolBarButton,
																																									this.ImportButton,
																																									this.toolBarButton3,
																																									this.EditButton,
																																									this.InsertButton,
																																									this.DelButton,
																																									this.toolBarButton2,
																																									this.QueryButton,
																																									this.BalanceButton,
																																									this.toolBarButton1,
																																									this.SysHelpButton,
																																									this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			this.toolBarBase.Divider = false;
			this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarBase.DropDownArrows = true;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Location = new System.Drawing.Point(0, 0);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.ShowToolTips = true;
			this.toolBarBase.Size = new System.Drawing.Size(657, 43);
			this.toolBarBase.TabIndex = 13;
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// PrintSetButton
			// 
			this.PrintSetButton.ImageIndex = 1;
			this.PrintSetButton.Tag = "PrintSetButton";
			this.PrintSetButton.Text = "设置";
			this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 0;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印";
			this.PrintButton.ToolTipText = "打印当前表格内容(Ctrl+P)";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览";
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// EditButton
			// 
			this.EditButton.ImageIndex = 4;
			this.EditButton.Tag = "EditButton";
			this.EditButton.Text = "编辑";
			this.EditButton.ToolTipText = "修改或新增记录";
			// 
			// InsertButton
			// 
			this.InsertButton.ImageIndex = 14;
			this.InsertButton.Tag = "InsertButton";
			this.InsertButton.Text = "插行";
			this.InsertButton.ToolTipText = "插行";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 13;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删行";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "录入查询条件";
			// 
			// BalanceButton
			// 
			this.BalanceButton.ImageIndex = 12;
			this.BalanceButton.Tag = "BalanceButton";
			this.BalanceButton.Text = "余额";
			this.BalanceButton.ToolTipText = "刷新期末余额";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
			// 
			// gridInputAddRow
			// 
			this.gridInputAddRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
			this.gridInputAddRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridInputAddRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputAddRow.CellButtonImage")));
			this.gridInputAddRow.Colmns = null;
			this.gridInputAddRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
			this.gridInputAddRow.CopyOperation = false;
			this.gridInputAddRow.DataRows = 8;
			this.gridInputAddRow.DataTableName = "";
			this.gridInputAddRow.FixedRowHeigth = 21;
			this.gridInputAddRow.GridDataSource = null;
			this.gridInputAddRow.GridStylesCode = "";
			this.gridInputAddRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.gridInputAddRow.Location = new System.Drawing.Point(0, 80);
			this.gridInputAddRow.Name = "gridInputAddRow";
			this.gridInputAddRow.OperationState = 0;
			this.gridInputAddRow.Print = false;
			this.gridInputAddRow.ReferenceDataOperation = false;
			this.gridInputAddRow.Resume = true;
			this.gridInputAddRow.ReturnData = true;
			this.gridInputAddRow.RowHeigth = 21;
			this.gridInputAddRow.Rows.Count = 9;
			this.gridInputAddRow.Rows.DefaultSize = 18;
			this.gridInputAddRow.SelectColumnName = "";
			this.gridInputAddRow.ShowDelete = false;
			this.gridInputAddRow.ShowErrMessage = false;
			this.gridInputAddRow.ShowFixedRowInput = false;
			this.gridInputAddRow.ShowInsert = false;
			this.gridInputAddRow.ShowSelectColumn = false;
			this.gridInputAddRow.ShowSumGrid = false;
			this.gridInputAddRow.Size = new System.Drawing.Size(656, 352);
			this.gridInputAddRow.StylesData = null;
			this.gridInputAddRow.StylesDataColmns = null;
			this.gridInputAddRow.StylesDatas = null;
			this.gridInputAddRow.SumGridBackColor = System.Drawing.Color.Empty;
			this.gridInputAddRow.SumLabel = "";
			this.gridInputAddRow.TabIndex = 16;
			this.gridInputAddRow.CellEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputAddRow_CellEditChange);
			this.gridInputAddRow.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridInputAddRow_BeforeEdit);
			this.gridInputAddRow.RowEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputAddRow_RowEditChange);
			// 
			// ImportButton
			// 
			this.ImportButton.ImageIndex = 15;
			this.ImportButton.Tag = "ImportButton";
			this.ImportButton.Text = "引入";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Cwzz_BankBillListEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
			this.ClientSize = new System.Drawing.Size(656, 429);
			this.Controls.Add(this.gridInputAddRow);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Cwzz_BankBillListEdit";
			this.StateExplain = false;
			this.Load += new System.EventHandler(this.Cwzz_BankBillListEdit_Load);
			this.InputGridBeforeInsertRow += new ZENLEREX.Win.UserControl.GridInput.RowEventHandler(this.Cwzz_BankBillListEdit_InputGridBeforeInsertRow);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 控件组样式编码
		/// </summary>
		[Category("新增"), Description("控件组外观编码")]
		public string InputControlsStylesCode 
		{
			get{return  _InputControlsStylesCode; }
			set{ _InputControlsStylesCode=value;}
		}
		/// <summary>
		/// Names the grid column that holds the record key. A null cell in this column marks a row
		/// that the server has not stored yet. Load sets it to "BankBillID".
		/// </summary>
		[Category("新增"), Description("操作表唯一ID标识,要求网格列ID与表中ID名称相同")]
		public string OperationColumnID 
		{
			get{return  _OperationColumnID; }
			set{ _OperationColumnID=value;}
		}
		/// <summary>
		/// Server端进行查询操作的对象代码
		/// </summary>
		[Category("查询"), Description("Server端进行查询操作的对象代码")]
		public string ServerQueryOperationObjectCode
		{
			get{return  _ServerQueryOperationObjectCode; }
			set{ _ServerQueryOperationObjectCode=value;}
		}
		/// <summary>
		/// Server端进行插入操作的对象代码
		/// </summary>
		[Category("新增"), Description("Server端进行插入操作的对象代码")]
		public string ServerInsertOperationObjectCode
		{
			get{return  _ServerInsertOperationObjectCode; }
			set{ _ServerInsertOperationObjectCode=value;}
		}
		/// <summary>
		/// Server端修改操作的对象代码
		/// </summary>
		[Category("更新1行"), Description("Server端进行修改操作的对象代码")]
		public string ServerUpdateOperationObjectCode
		{
			get{return  _ServerUpdateOperationObjectCode; }
			set{ _ServerUpdateOperationObjectCode=value;}
		}
		/// <summary>
		/// Server端进行删除操作的对象代码
		/// </summary>
		[Category("删行"), Description("Server端进行删除操作的对象代码")]
		public string ServerDelOperationObjectCode
		{
			get{return  _ServerDelOperationObjectCode; }
			set{ _ServerDelOperationObjectCode=value;}
		}
		/// <summary>
		/// Server端验证操作的对象代码
		/// </summary>
		[Category("验证日期等参数有效性"), Description("Server端进行验证操作的对象代码")]
		public string ServerValiOperationObjectCode
		{
			get{return  _ServerValiOperationObjectCode; }
			set{ _ServerValiOperationObjectCode=value;}
		}
		/// <summary>
		/// Server端进行查询余额操作的对象代码
		/// </summary>
		[Category("查询最新余额"), Description("Server端进行余额计算操作的对象代码")]
		public string ServerQueryBalanceOperationObjectCode
		{
			get{return  _ServerQueryBalanceOperationObjectCode; }
			set{ _ServerQueryBalanceOperationObjectCode=value;}
		}

		/// <summary>
		/// 单据编辑状态
		/// </summary>
		[Category("编辑"), Description("该单据可编辑状态")]
		public int OperationStatus
		{
			get{return  _OperationStatus; }
			set{ _OperationStatus=value;}
		}


		/// <summary>
		/// 初始化
		/// </summary>
		private void Cwzz_BankBillListEdit_Load(object sender, System.EventArgs e)
		{
			// These object codes are what every later server call sends, so Load must run before
			// any toolbar action works.
			OperationColumnID = "BankBillID";
			ServerQueryOperationObjectCode = "Cwzz_BankBillListEdit_QueryAll";
			ServerUpdateOperationObjectCode = "Cwzz_BankBillListEdit_Update";
			ServerDelOperationObjectCode = "Cwzz_BankBillListEdit_Delete";
			ServerInsertOperationObjectCode = "Cwzz_BankBillListEdit_Insert";
			ServerValiOperationObjectCode = "Cwzz_BankBillListEdit_ValiDate";
			ServerQueryBalanceOperationObjectCode = "Cwzz_BankBillListEdit_QueryBalance";
			InputControlsStylesCode = "Cwzz_BankBillListEdit";
			this.CommonlyInputInitialize(InputControlsStylesCode,0);

			// Status is forced to 2 here, so the test below always turns grid editing off when the
			// form opens.
			OperationStatus = 2;
			if (this.OperationStatus == 1)
				gridInputAddRow.AllowEditing = true;
			else
				gridInputAddRow.AllowEditing = false;
		}

		/// <summary>
		/// 具体的查询操作
		/// </summary>
		public void QueryOperation()
		{
			// Builds a QueryCondition table of Name/Value rows for AccCode, KjYear and Period and
			// sends it with the query object code. Execute returns true on success and fills
			// OutDataSet. On failure the first row of the Exception table holds the message.
			ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
			DataSet InDataSet = objAccessDataSet.CreatInDataSet(ServerQueryOperationObjectCode);
			DataTable dataTableQueryCondition = new DataTable("QueryCondition");
			dataTableQueryCondition.Columns.Add("Name");
			dataTableQueryCondition.Columns.Add("Value");
			DataRow DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "AccCode";
			DataRowQueryCondition["Value"] = sAccCode;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "KjYear";
			DataRowQueryCondition["Value"] = iKjYear;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "Period";
			DataRowQueryCondition["Value"] = iPeriod;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			InDataSet.Tables.Add(dataTableQueryCondition);
			DataSet OutDataSet = new DataSet();
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, ref OutDataSet))
			{
				// The bill rows come back in BaseSetDataTable, which replaces the grid's current
				// contents.
				gridInputAddRow.GridDataSource = OutDataSet.Tables["BaseSetDataTable"];

				DataTable dtbalance = OutDataSet.Tables["BalanceStart"];
				// Values are parsed from their string form, so an empty or non-numeric balance
				// throws FormatException. TranFlag is trimmed because EditButtonOperation compares
				// it exactly with "False".
				dBalanceStart = decimal.Parse(dtbalance.Rows[0]["BalanceStart"].ToString()) ;
				dBalanceEnd = decimal.Parse(dtbalance.Rows[0]["BalanceEnd"].ToString()) ;
				sTranFlag = dtbalance.Rows[0]["TranFlag"].ToString().Trim();
				this.RefreshBalance();
			}
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
		}


		/// <summary>
		/// Dispatches on the button's Tag string. Separators have no Tag, so clicking one returns
		/// at once.
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag == null)
				return;
			switch (e.Button.Tag.ToString())
			{
				case "PrintSetButton" :
					this.PrintSetButtonOperation();
					break;
				case "PrintButton" :
					this.PrintButtonOperation();
					break;
				case "PrintViewButton" :
					this.PrintViewButtonOperation();
					break;
				case "QueryButton" :
					this.QueryButtonOperation(true);
					break;
				case "EditButton" :
					this.EditButtonOperation();
					break;
				case "InsertButton" :
					this.InsertRowOperation();
					break;
				case "DelButton" :
					this.DeleteRowOperation();
					break;
				case "ImportButton" :
					this.ImportOperation();
					break;
				case "BalanceButton":
					// The balance button reruns the whole query, so it reloads the grid rows as
					// well as the two balances.
					this.QueryOperation();
					break;
				case "SysHelpButton" :
					// Help is reached by sending an F1 keystroke rather than by calling a help
					// method.
					System.Windows.Forms.SendKeys.Send("{F1}");
					break;
				case "ExitButton" :
					gridInputAddRow.Row = 0;
					this.Close();
					break;					
			}
		}

		/// <summary>
		/// 引入单据
		/// </summary>
		private void ImportOperation()
		{
			// Import is allowed only while the grid holds no data rows beyond its fixed rows.
			if (gridInputAddRow.AvailabilityDataRows > gridInputAddRow.Rows.Fixed )
			{
				MessageWindow.Show("网格中存在数据,不能进行引入操作！",StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// A null QueryCondition after the dialog closes means the user cancelled, and the
			// method returns without touching the stored conditions.
			Cwzz_BillImport QcForm = new Cwzz_BillImport();
			QcForm.ShowDialog();
			if (QcForm.QueryCondition != null)
			{
				OperationStatus = 2;
				DataTable dt = QcForm.QueryCondition.Tables["QueryCondition"];
				string sValue;
				string sName;
				for ( int i=0; i<dt.Rows.Count; i++)
				{
					sValue = dt.Rows[i][1].ToString().Trim() ;
					sName = dt.Rows[i][0].ToString().Trim() ;
					switch (sName)
					{
						case "AccCode" :
							sAccCode = sValue;
							break;
						case "AccName" :
							sAccName = sValue;
							break;
						case "KjYearPeriod" :
							sKjYearPeriod = sValue;
							break;
					}
				}

				// Same year/period parsing as QueryButtonOperation. These values are also what
				// later row saves validate against.
				iKjYear = int.Parse(sKjYearPeriod.Substring(0,4)) ;
				iPeriod = int.Parse(sKjYearPeriod.Substring(5,2)) ;
			}
			else
				return;

			ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
			// Import uses its own hard-coded server object code rather than one of the
			// configurable properties.
			DataSet InDataSet = objAccessDataSet.CreatInDataSet("Cwzz_BankBillListEdit_BillImport");
			DataTable dataTableQueryCondition = new DataTable("QueryCondition");
			dataTableQueryCondition.Columns.Add("Name");
			dataTableQueryCondition.Columns.Add("Value");
			DataRow DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "AccCode";
			DataRowQueryCondition["Value"] = sAccCode;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "KjYear";
			DataRowQueryCondition["Value"] = iKjYear;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "Period";
			DataRowQueryCondition["Value"] = iPeriod;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			InDataSet.Tables.Add(dataTableQueryCondition);
			DataTable dt1 = QcForm.QueryCondition.Tables["QueryCondition"];
			// Reads the Excel file path from the fourth condition row of the dialog's table,
			// whatever its Name. This depends on the dialog putting the path in that position.
			string strServerPath = dt1.Rows[3]["Value"].ToString().Trim();
			// Opens the file as an Excel 8.0 workbook through the Jet OLE DB provider and reads
			// every column of Sheet1.
			string strExcel="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+strServerPath+
				";Extended Properties=Excel 8.0;";
			string SqlSelect="SELECT * FROM [Sheet1$] ";
			OleDbDataAdapter oleDataAdapter=new OleDbDataAdapter(SqlSelect,strExcel);
			// The empty DataImport table is added to InDataSet first, so Fill puts the sheet rows
			// straight into the data set sent to the server.
			InDataSet.Tables.Add("DataImport");
			if(oleDataAdapter!=null)
			{
				try
				{
					// A missing file, a missing sheet or a bad format throws here. The message is
					// shown and the import stops before anything reaches the server.
					oleDataAdapter.Fill(InDataSet.Tables["DataImport"]);					
				}
				catch (Exception ex)
				{
					MessageWindow.Show(ex.Message.Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			oleDataAdapter = null;
			// A sheet with no data rows stops the import without calling the server.
			if (InDataSet.Tables["DataImport"].Rows.Count == 0)
			{
				MessageWindow.Show("无业务数据,引入中止！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DataSet OutDataSet = new DataSet();
			if (StaticVariable.sZENLEREXWebService.Execute(InDataSet, ref OutDataSet))
			{
				// After a successful import the grid is reloaded without the dialog, using the
				// account and period just parsed.
				this.QueryButtonOperation(false);
				MessageWindow.Show("引入成功!",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 打印设置操作
		/// </summary>
		private void PrintSetButtonOperation()
		{
			base.PrintSetupOperation(InputControlsStylesCode);
		}

		/// <summary>
		/// 打印预览操作
		/// </summary>
		private void PrintViewButtonOperation()
		{
			// The grid to print is found by control name, not taken from the gridInputAddRow
			// field.
			base.PrintViewOperation(InputControlsStylesCode,CommonFunction.FindControl(this,"网格名称"));
		}
		/// <summary>
		/// 打印操作
		/// </summary>
		private void PrintButtonOperation()
		{
			base.PrintOperation(InputControlsStylesCode,CommonFunction.FindControl(this,"网格名称"));
		}

		/// <summary>
		/// 保存网格中修改的记录
		/// </summary>
		private void gridInputAddRow_RowEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			// If the save fails, the row change is cancelled and the cursor stays on the failed
			// row so the user can correct it. If it succeeds, the cursor moves to the next row.
			if (SaveRow(e.Row) == false)
			{
				e.Cancel = true;
				gridInputAddRow.Row = e.Row;
			}
			else
				gridInputAddRow.Row = e.Row + 1;
		}
		/// <summary>
		/// 执行保存单据功能
		/// </summary>
		/// <param name="CurrentRow">当前行</param>
		/// <returns>返回保存结果</returns>
		private bool SaveRow(int CurrentRow)
		{
			// Convert.ToString turns a null cell into an empty string, so the server check always
			// receives a string.
			string sBillDate = Convert.ToString(gridInputAddRow[CurrentRow,"BillDate"]);

			// ValiDate has already shown the server's message when it returns false, so the row is
			// just reported as not saved.
			if (ValiDate(iKjYear,iPeriod,sBillDate,sAccCode) == false )
				return false;
			// Rejects the row when both debit and credit are null or the text "0". For example,
			// debit null with credit "0" is rejected, while debit "0" with credit "125" passes.
			if (gridInputAddRow[CurrentRow,"FMoneyDR"] == null)
			{
				if (gridInputAddRow[CurrentRow,"FMoneyCR"] == null)
				{
					MessageWindow.Show("第("+CurrentRow+")行"+"借贷方不能同时没有数据！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				if (gridInputAddRow[CurrentRow,"FMoneyCR"].ToString().Trim() == "0")
				{
					MessageWindow.Show("第("+CurrentRow+")行"+"借贷方不能同时没有数据！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			else
			{
				if (gridInputAddRow[CurrentRow,"FMoneyDR"].ToString().Trim() == "0")
				{
					if (gridInputAddRow[CurrentRow,"FMoneyCR"] == null)
					{
						MessageWindow.Show("第("+CurrentRow+")行"+"借贷方不能同时没有数据！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					if (gridInputAddRow[CurrentRow,"FMoneyCR"].ToString().Trim() == "0")
					{
						MessageWindow.Show("第("+CurrentRow+")行"+"借贷方不能同时没有数据！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}
				
			// A null key means a new row, so it is inserted. The server returns the new key in
			// CurrentID, and writing it back makes the next save of this row an update.
			if (gridInputAddRow[CurrentRow,OperationColumnID]== null)
			{
				ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
				DataSet RefreshData = objAccessDataSet.CreatInDataSet(ServerInsertOperationObjectCode);
				RefreshData.Tables.Add(gridInputAddRow.GetGridRowData(CurrentRow));
				DataSet OutDataSet = new DataSet();
				if (StaticVariable.sZENLEREXWebService.Execute(RefreshData,ref OutDataSet))
				{
					gridInputAddRow[CurrentRow,OperationColumnID] = OutDataSet.Tables["CurrentID"].Rows[0]["Value"].ToString() ;
					return true;
				}
				else
				{
					MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			else
			{
				// A row that already has a key is sent whole to the update object.
				ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
				DataSet RefreshData = objAccessDataSet.CreatInDataSet(ServerUpdateOperationObjectCode);
				RefreshData.Tables.Add(gridInputAddRow.GetGridRowData(CurrentRow));
				DataSet OutDataSet = new DataSet();
				if (StaticVariable.sZENLEREXWebService.Execute(RefreshData,ref OutDataSet))
					return true;
				else
				{
					MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
		}

		/// <summary>
		/// 删除选定的记录行
		/// </summary>
		private void DeleteRowOperation()
		{
			// Delete works only in edit status. It does nothing when the grid has no data rows or
			// the cursor is on the last fixed (header) row.
			if (OperationStatus != 1)
			{
				MessageWindow.Show("非编辑状态,不能执行删行！",StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (gridInputAddRow.Rows.Count == gridInputAddRow.Rows.Fixed || gridInputAddRow.Row == gridInputAddRow.Rows.Fixed - 1 )
				return;
			// A row that was never saved has no key, so it is only removed from the grid and the
			// server is not called.
			if (gridInputAddRow[gridInputAddRow.Row,OperationColumnID]==null)
			{
				gridInputAddRow.DelRow(gridInputAddRow.Row);
				return;
			}
			// Rows flagged as checked or as carried to the next period cannot be deleted.
			if (gridInputAddRow[gridInputAddRow.Row,"CheckFlag"] != null)
				if (gridInputAddRow[gridInputAddRow.Row,"CheckFlag"].ToString() =="True")
				{
					MessageWindow.Show("当前记录已经勾对,不能删除！",StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			if (gridInputAddRow[gridInputAddRow.Row,"TranFlag"] != null)
				if (gridInputAddRow[gridInputAddRow.Row,"TranFlag"].ToString() =="True")
				{
					MessageWindow.Show("当前记录已转至下期,不能删除！",StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			DialogResult MsgResult = MessageWindow.Show("请确认是否删除当前记录！",StaticVariable.MessageBoxTitle,MessageBoxButtons.YesNo,MessageBoxIcon.Question);		
			if (MsgResult == DialogResult.No)
				return ;
			ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
			DataSet RefreshData = objAccessDataSet.CreatInDataSet(ServerDelOperationObjectCode);
			DataTable dataTableQueryCondition = new DataTable("QueryCondition");
			dataTableQueryCondition.Columns.Add("Name");
			dataTableQueryCondition.Columns.Add("Value");
			DataRow DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			// The delete condition carries the key column's name as Name and the row's key as
			// Value.
			DataRowQueryCondition["Name"] = OperationColumnID;
			DataRowQueryCondition["Value"] = gridInputAddRow[gridInputAddRow.Row,OperationColumnID];
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);	
			RefreshData.Tables.Add(dataTableQueryCondition );
			DataSet OutDataSet = new DataSet();
			//执行数据库操作,并返回DataSet OutDataSet
			if (StaticVariable.sZENLEREXWebService.Execute(RefreshData, ref OutDataSet))
				gridInputAddRow.DelRow(gridInputAddRow.Row);
			else
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 刷新网格单元数据改变时外观
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void gridInputAddRow_CellEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			// Keeps at most one amount side per row. Typing 50 into FMoneyDR clears FMoneyCR, and
			// typing into FMoneyCR clears FMoneyDR. An empty entry clears nothing.
			int CurrentRow=e.Row;
			if (e.ColumnName == "FMoneyDR")
			{
				if (gridInputAddRow[CurrentRow,"FMoneyDR"] != null)
					if (gridInputAddRow[CurrentRow,"FMoneyDR"].ToString() != "")
						gridInputAddRow[CurrentRow,"FMoneyCR"] = null;
			}
			if (e.ColumnName == "FMoneyCR")
			{
				if (gridInputAddRow[CurrentRow,"FMoneyCR"] != null)
					if (gridInputAddRow[CurrentRow,"FMoneyCR"].ToString() != "")
						gridInputAddRow[CurrentRow,"FMoneyDR"] = null;
			}
		}

		/// <summary>
		/// 插入单据行
		/// </summary>
		private void InsertRowOperation()
		{
			// Insertion needs edit status. It also needs a current row that already has a
			// BankBillID, so a new row can be added only next to a saved one.
			if (OperationStatus != 1)
			{
				MessageWindow.Show("非编辑状态,不能执行插行！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (gridInputAddRow[gridInputAddRow.Row,"BankBillID"]==null)
				return;
			gridInputAddRow.InsertRow(gridInputAddRow.Row);
		}

		/// <summary>
		///具体的查询按钮操作
		/// </summary>
		private void QueryButtonOperation(bool bShowDialog)
		{
			// With bShowDialog false, the account and period already stored are reused. The import
			// path uses this.
			if (bShowDialog)
			{
				Cwzz_BankBillListEditQc QcForm = new Cwzz_BankBillListEditQc();
				QcForm.ShowDialog();
				if (QcForm.QueryCondition != null)
				{
					OperationStatus = 2;
					DataTable dt = QcForm.QueryCondition.Tables["QueryCondition"];
					string sValue;
					string sName;
					for ( int i=0; i<dt.Rows.Count; i++)
					{
						sValue = dt.Rows[i][1].ToString().Trim() ;
						sName = dt.Rows[i][0].ToString().Trim() ;
						switch (sName)
						{
							case "AccCode" :
								sAccCode = sValue;
								break;
							case "AccName" :
								sAccName = sValue;
								break;
							case "KjYearPeriod" :
								sKjYearPeriod = sValue;
								break;
						}
					}

					iKjYear = int.Parse(sKjYearPeriod.Substring(0,4)) ;
					iPeriod = int.Parse(sKjYearPeriod.Substring(5,2)) ;
				}
				else
					return;
			}
			// Header controls are filled before the query so they show the new account and period
			// along with the new rows.
			this.RefreshObject();
			this.QueryOperation();
			// An accepted dialog has just set status 2, so editing is off after such a query.
			// Without the dialog, the existing status decides.
			if (this.OperationStatus == 1)
				gridInputAddRow.AllowEditing = true;
			else
				gridInputAddRow.AllowEditing = false;
		}

		/// <summary>
		/// 进入编辑状态
		/// </summary>
		private void EditButtonOperation()
		{
			// Editing is granted only when the last query returned TranFlag "False". Any other
			// value, including the initial "True", sets status 0 and locks the grid.
			if (sTranFlag == "False")
			{
				this.OperationStatus = 1;
				gridInputAddRow.AllowEditing = true;	
			}
			else
			{
				this.OperationStatus = 0;
				gridInputAddRow.AllowEditing = false;
			}
			this.Refresh();
		}

		/// <summary>
		/// 传入年月日的参数和科目判断日结状态
		/// </summary>
		private bool ValiDate(int KjYear,int Period,string BillDate,string AccCode)
		{
			// Sends year, period, bill date and account code to the server's check object. The
			// answer is true only when Execute succeeds, and a failure shows the server's message.
			ZENLEREX.Win.Common.AccessDataSet objAccessDataSet = new ZENLEREX.Win.Common.AccessDataSet();
			DataSet RefreshData = objAccessDataSet.CreatInDataSet(ServerValiOperationObjectCode);
			DataTable dataTableQueryCondition = new DataTable("QueryCondition");
			dataTableQueryCondition.Columns.Add("Name");
			dataTableQueryCondition.Columns.Add("Value");
			DataRow DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "KjYear";
			DataRowQueryCondition["Value"] = KjYear;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "Period";
			DataRowQueryCondition["Value"] = Period;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "BillDate";
			DataRowQueryCondition["Value"] = BillDate;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);
			DataRowQueryCondition = dataTableQueryCondition.NewRow() ;
			DataRowQueryCondition["Name"] = "AccCode";
			DataRowQueryCondition["Value"] = AccCode;
			dataTableQueryCondition.Rows.Add(DataRowQueryCondition);
			RefreshData.Tables.Add(dataTableQueryCondition);
			DataSet OutDataSet = new DataSet();
			if (StaticVariable.sZENLEREXWebService.Execute(RefreshData, ref OutDataSet))
				return true;
			else
			{
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}


		/// <summary>
		/// 刷新科目余额
		/// </summary>
		private void RefreshBalance()
		{
			// The format adds thousands separators and two decimals, so 1234567.5 shows as
			// "1,234,567.50" and 0 shows as "0.00".
			CommonFunction.FindControl(this,"BalanceStart").Text = dBalanceStart.ToString("##,##0.00");
			CommonFunction.FindControl(this,"BalanceEnd").Text = dBalanceEnd.ToString("##,##0.00");
		}

		private void RefreshObject()
		{
			// Fills the named header controls from the stored conditions. BillSource is always set
			// to "01", and MakerCode to the signed-in operator's code.
			CommonFunction.FindControl(this,"AccCode").Text = sAccCode;
			CommonFunction.FindControl(this,"AccName").Text = sAccName;
			CommonFunction.FindControl(this,"KjYear").Text = iKjYear.ToString();
			CommonFunction.FindControl(this,"Period").Text = iPeriod.ToString();
			CommonFunction.FindControl(this,"BillSource").Text = "01";
			CommonFunction.FindControl(this,"MakerCode").Text = StaticVariable.OperationUserCode;
			CommonFunction.FindControl(this,"lblAccCodeName").Text = sAccCode+" "+sAccName;
			CommonFunction.FindControl(this,"KjYearPeriod").Text = sKjYearPeriod;
		}

		/// <summary>
		/// Cancels any insert requested through the base form's grid unless the form is in edit
		/// status.
		/// </summary>
		private void Cwzz_BankBillListEdit_InputGridBeforeInsertRow(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
			if (this.OperationStatus != 1)
				e.Cancel = true;
		}

		/// <summary>
		/// Blocks editing of any cell in a checked or carried-over row. CheckFlag is compared
		/// without regard to case, while TranFlag must equal "True" exactly.
		/// </summary>
		private void gridInputAddRow_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (gridInputAddRow[e.Row,"CheckFlag"] != null)
				if (gridInputAddRow[e.Row,"CheckFlag"].ToString().ToUpper() == "TRUE")
					e.Cancel = true;
			if (gridInputAddRow[e.Row,"TranFlag"] != null)
				if (gridInputAddRow[e.Row,"TranFlag"].ToString() == "True")
					e.Cancel = true;
		}
	}
}
