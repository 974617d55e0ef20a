// Stand-in for the application server's web service behind StaticVariable.sZENLEREXWebService,
// which can't be had here. It keeps the bank statement lines in a DataSet, reads them from its XML
// data file at start (a missing file starts empty) and writes them back after each change, and runs
// the server objects that the bank statement form sends, by the name that AccessDataSet gave the DataSet.
using System;
using System.Collections;
using System.Data;
using System.Globalization;

namespace ZENLEREX.WebService
{
	/// <summary>
	/// 应用服务器(替身)
	/// </summary>
	public class ZENLEREXWebService
	{
		private string _DataFile;
		private DataTable _BankBill;

		/// <summary>
		/// 描述: 打开数据文件
		/// </summary>
		/// <param name="dataFile">银行对帐单数据文件(XML)</param>
		public ZENLEREXWebService(string dataFile)
		{
			_DataFile = dataFile;
			DataSet data = new DataSet("ZENLEREX");
			_BankBill = data.Tables.Add("BankBill");
			_BankBill.Columns.Add("BankBillID", typeof(int));
			_BankBill.Columns.Add("AccCode");
			_BankBill.Columns.Add("KjYear", typeof(int));
			_BankBill.Columns.Add("Period", typeof(int));
			_BankBill.Columns.Add("BillDate");
			_BankBill.Columns.Add("Digest");
			_BankBill.Columns.Add("FMoneyDR", typeof(decimal));
			_BankBill.Columns.Add("FMoneyCR", typeof(decimal));
			_BankBill.Columns.Add("CheckFlag", typeof(bool));
			_BankBill.Columns.Add("TranFlag", typeof(bool));
			_BankBill.Columns.Add("BillSource");
			_BankBill.Columns.Add("MakerCode");
			if (System.IO.File.Exists(dataFile))
				data.ReadXml(dataFile, XmlReadMode.IgnoreSchema);
		}

		/// <summary>
		/// 描述: 执行服务器端对象, 失败时 OutDataSet 含 Exception 表
		/// </summary>
		public bool Execute(DataSet InDataSet, ref DataSet OutDataSet)
		{
			OutDataSet = new DataSet();
			try
			{
				switch (InDataSet.DataSetName)
				{
					case "Cwzz_BankBillListEdit_QueryAll" :
						QueryAll(Condition(InDataSet), OutDataSet);
						break;
					case "Cwzz_BankBillListEdit_ValiDate" :
						ValiDate(Condition(InDataSet));
						break;
					case "Cwzz_BankBillListEdit_Insert" :
						DataRow line = _BankBill.NewRow();
						line["BankBillID"] = NextBankBillID();
						CopyLine(InDataSet.Tables[0].Rows[0], line);
						_BankBill.Rows.Add(line);
						OutDataSet.Tables.Add("CurrentID").Columns.Add("Value");
						OutDataSet.Tables["CurrentID"].Rows.Add(new object[] {line["BankBillID"]});
						break;
					case "Cwzz_BankBillListEdit_Update" :
						CopyLine(InDataSet.Tables[0].Rows[0], FindLine(InDataSet.Tables[0].Rows[0]["BankBillID"].ToString()));
						break;
					case "Cwzz_BankBillListEdit_Delete" :
						_BankBill.Rows.Remove(FindLine((string)Condition(InDataSet)["BankBillID"]));
						break;
					case "Cwzz_BankBillListEdit_BillImport" :
						BillImport(Condition(InDataSet), InDataSet.Tables["DataImport"]);
						break;
					default :
						throw new Exception("服务器端没有对象: " + InDataSet.DataSetName);
				}
				if (InDataSet.DataSetName != "Cwzz_BankBillListEdit_QueryAll" && InDataSet.DataSetName != "Cwzz_BankBillListEdit_ValiDate")
					_BankBill.DataSet.WriteXml(_DataFile);
				return true;
			}
			catch (Exception ex)
			{
				OutDataSet = new DataSet();
				OutDataSet.Tables.Add("Exception").Columns.Add("Message");
				OutDataSet.Tables["Exception"].Rows.Add(new object[] {ex.Message});
				return false;
			}
		}

		/// <summary>
		/// 描述: 查询条件表 QueryCondition 的 Name → Value
		/// </summary>
		private Hashtable Condition(DataSet InDataSet)
		{
			Hashtable condition = new Hashtable();
			foreach (DataRow row in InDataSet.Tables["QueryCondition"].Rows)
				condition[row["Name"].ToString()] = row["Value"].ToString().Trim();
			return condition;
		}

		/// <summary>
		/// 描述: 科目某期的对帐单行, 期初余额(以前各期借减贷), 期末余额和是否已转下期
		/// </summary>
		private void QueryAll(Hashtable condition, DataSet OutDataSet)
		{
			int kjYearPeriod = int.Parse((string)condition["KjYear"]) * 100 + int.Parse((string)condition["Period"]);
			DataTable lines = _BankBill.Clone();
			decimal balanceStart = 0;
			decimal balanceEnd = 0;
			string tranFlag = "False";
			foreach (DataRow row in _BankBill.Rows)
			{
				if (row["AccCode"].ToString() != (string)condition["AccCode"])
					continue;
				int linePeriod = (int)row["KjYear"] * 100 + (int)row["Period"];
				decimal money = (row["FMoneyDR"] == DBNull.Value ? 0 : (decimal)row["FMoneyDR"]) - (row["FMoneyCR"] == DBNull.Value ? 0 : (decimal)row["FMoneyCR"]);
				if (linePeriod < kjYearPeriod)
					balanceStart += money;
				else if (linePeriod == kjYearPeriod)
				{
					balanceEnd += money;
					lines.ImportRow(row);
					if (row["TranFlag"].ToString() == "True")
						tranFlag = "True";
				}
			}
			lines.DefaultView.Sort = "BillDate, BankBillID";
			OutDataSet.Tables.Add(lines.DefaultView.ToTable("BaseSetDataTable"));
			DataTable balance = OutDataSet.Tables.Add("BalanceStart");
			balance.Columns.Add("BalanceStart", typeof(decimal));
			balance.Columns.Add("BalanceEnd", typeof(decimal));
			balance.Columns.Add("TranFlag");
			balance.Rows.Add(new object[] {balanceStart, balanceStart + balanceEnd, tranFlag});
		}

		/// <summary>
		/// 描述: 单据日期须在会计年度和期间之内
		/// </summary>
		private void ValiDate(Hashtable condition)
		{
			DateTime billDate;
			if (!DateTime.TryParse((string)condition["BillDate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out billDate)
				|| billDate.Year != int.Parse((string)condition["KjYear"]) || billDate.Month != int.Parse((string)condition["Period"]))
				throw new Exception("日期(" + condition["BillDate"] + ")不在" + condition["KjYear"] + "年" + condition["Period"] + "期内！");
		}

		/// <summary>
		/// 描述: 把 Sheet1 的各行存为该科目该期的新对帐单行
		/// </summary>
		private void BillImport(Hashtable condition, DataTable dataImport)
		{
			DataRow[] lines = new DataRow[dataImport.Rows.Count];
			int bankBillID = NextBankBillID();
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = _BankBill.NewRow();
				lines[i]["BankBillID"] = bankBillID + i;
				lines[i]["AccCode"] = condition["AccCode"];
				lines[i]["KjYear"] = condition["KjYear"];
				lines[i]["Period"] = condition["Period"];
				CopyLine(dataImport.Rows[i], lines[i]);
			}
			foreach (DataRow line in lines)
				_BankBill.Rows.Add(line);
		}

		/// <summary>
		/// 描述: 按列名把送来的值写入对帐单行, 日期存为 yyyy-MM-dd
		/// </summary>
		private void CopyLine(DataRow source, DataRow line)
		{
			foreach (DataColumn column in _BankBill.Columns)
			{
				if (column.ColumnName == "BankBillID" || !source.Table.Columns.Contains(column.ColumnName))
					continue;
				object value = source[column.ColumnName];
				if (value.ToString().Trim() == "")
					value = DBNull.Value;
				else if (column.ColumnName == "BillDate")
					value = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd") : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
				line[column] = value;
			}
		}

		private int NextBankBillID()
		{
			int bankBillID = 0;
			foreach (DataRow row in _BankBill.Rows)
				bankBillID = Math.Max(bankBillID, (int)row["BankBillID"]);
			return bankBillID + 1;
		}

		private DataRow FindLine(string bankBillID)
		{
			foreach (DataRow row in _BankBill.Rows)
				if (row["BankBillID"].ToString() == bankBillID)
					return row;
			throw new Exception("对帐单行(" + bankBillID + ")不存在！");
		}
	}
}
