/*
 * xUnit tests that work the bank statement form through Driver, which each test opens in a using
 * block. Every test starts with four lines for account 1002 in 2026 and checks header texts, grid
 * cells, saved data and the message texts Driver collects. Dialog handlers queued on
 * Driver.Dialogs run when a dialog opens, and Driver.Reply sets the answer to confirmations. The
 * tests cover querying with balances, required query input, saving rows as they are left, edit
 * rules for ticked and carried-forward lines, saving on exit, Excel import, printing to PDF and F1
 * help.
 */
using System;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Cwzz;
using ZENLEREX.Win.Common;

public class BankBillListEditTests
{
	/// <summary>
	/// 1000 debit in February, in March a 200 debit and a ticked 50 credit, in May a carried-forward line
	/// </summary>
	private static Driver Open()
	{
		// Each array is one line: account, year, period, date, debit, credit, then the ticked and
		// carried-forward flags.
		return new Driver(
			new string[] {"1002", "2026", "2", "2026-02-10", "1000", "", "false", "false"},
			new string[] {"1002", "2026", "3", "2026-03-03", "200", "", "false", "false"},
			new string[] {"1002", "2026", "3", "2026-03-09", "", "50", "true", "false"},
			new string[] {"1002", "2026", "5", "2026-05-02", "10", "", "false", "true"});
	}

	[Fact]
	public void QueryShowsHeaderLinesAndBalancesCarriedFromEarlierPeriods()
	{
		using (Driver driver = Open())
		{
			Assert.Equal("日期", driver.Grid.Columns["BillDate"].HeaderText);
			Assert.False(driver.Grid.Columns["BankBillID"].Visible);
			driver.Query("1002", "2026-03");
			Assert.Equal("1002 银行存款", driver.Header("lblAccCodeName"));
			Assert.Equal("2026-03", driver.Header("KjYearPeriod"));
			// The start holds February's 1000 debit; the end adds March's 200 debit minus its 50
			// credit, giving 1150. The May line is not counted.
			Assert.Equal("1,000.00", driver.Header("BalanceStart"));
			Assert.Equal("1,150.00", driver.Header("BalanceEnd"));
			Assert.Equal("2026-03-03", driver.Grid[1, "BillDate"]);
			Assert.Equal("50", driver.Grid[2, "FMoneyCR"].ToString());
			// The fixed row plus the two March lines.
			Assert.Equal(3, driver.Grid.AvailabilityDataRows);
		}
	}

	[Fact]
	public void QueryDialogKeepsAnEmptyRequiredInputAndClosingItChangesNothing()
	{
		using (Driver driver = Open())
		{
			bool stayed = false;
			DataSet condition = new DataSet();
			string resumed = null;
			// Pressing OK with the period empty gives one message, keeps the dialog open and
			// leaves QueryCondition null. Default then puts back 1002 over the typed 9999, and
			// closing without OK leaves the form unqueried.
			driver.Dialogs.Enqueue(delegate(Form dialog)
			{
				Driver.Press(dialog, "OkButton");
				stayed = dialog.Visible;
				condition = ((Cwzz_BankBillListEditQc)dialog).QueryCondition;
				CommonFunction.FindControl(dialog, "AccCode").Text = "9999";
				Driver.Press(dialog, "DefaultButton");
				resumed = CommonFunction.FindControl(dialog, "AccCode").Text;
				dialog.Close();
			});
			driver.Click("QueryButton");
			Assert.Equal(new string[] {"会计期间(yyyy-MM)不能为空！"}, driver.Messages.ToArray());
			Assert.True(stayed);
			Assert.Null(condition);
			Assert.Equal("1002", resumed);
			Assert.Equal("", driver.Header("KjYearPeriod"));
			// Only the fixed row: no query ran.
			Assert.Equal(1, driver.Grid.AvailabilityDataRows);
		}
	}

	[Fact]
	public void LeavingAnEditedRowSavesItUnlessTheServerOrTheMoneyRefuseIt()
	{
		using (Driver driver = Open())
		{
			driver.Query("1002", "2026-03");
			driver.Click("EditButton");
			driver.Type(3, "BillDate", "2026-03-20");
			driver.Type(3, "FMoneyDR", "300");
			driver.Type(3, "FMoneyCR", "40");
			// Entering the credit cleared the debit typed just before, so the new line holds only
			// the 40 credit.
			Assert.Null(driver.Grid[3, "FMoneyDR"]);
			driver.Grid.Row = 1;
			// Leaving row 3 saved it as a new line with ID 5, one past the largest ID 4.
			Assert.Equal("5", driver.Grid[3, "BankBillID"]);
			Assert.Equal(4, driver.Grid.Row);
			driver.Type(1, "FMoneyDR", "250");
			driver.Grid.Row = 2;
			driver.Click("BalanceButton");
			// 1000 + (250 − 50 − 40) = 1160, with row 1's debit raised from 200 to 250.
			Assert.Equal("1,160.00", driver.Header("BalanceEnd"));
			driver.Type(4, "BillDate", "2026-03-21");
			driver.Grid.Row = 5;
			// Row 4 has a date but no money, so leaving it is refused and it stays current.
			Assert.Equal(4, driver.Grid.Row);
			driver.Type(4, "FMoneyCR", "1");
			driver.Type(4, "BillDate", "2026-04-01");
			driver.Grid.Row = 5;
			driver.Type(4, "BillDate", "");
			driver.Grid.Row = 5;
			// None of the three attempts saved row 4, so it never got an ID.
			Assert.Null(driver.Grid[4, "BankBillID"]);
			Assert.Equal(new string[] {"第(4)行借贷方不能同时没有数据！", "日期(2026-04-01)不在2026年3期内！", "日期()不在2026年3期内！"}, driver.Messages.ToArray());
		}
	}

	[Fact]
	public void EditInsertAndDeleteKeepToEditStatusTickedAndCarriedForwardLines()
	{
		using (Driver driver = Open())
		{
			driver.Query("1002", "2026-05");
			driver.Click("EditButton");
			// The May period holds a carried-forward line, so Edit leaves the grid read-only.
			Assert.False(driver.Grid.AllowEditing);
			driver.Query("1002", "2026-03");
			int rows = driver.Grid.Rows.Count;
			driver.Grid.InsertRow(1);
			driver.Click("InsertButton");
			driver.Click("DelButton");
			// Before Edit, the buttons are refused, and the direct InsertRow call added no row
			// either.
			Assert.Equal(rows, driver.Grid.Rows.Count);
			driver.Click("EditButton");
			driver.Grid.Row = 2;
			// Row 2 is the ticked 50 credit and can't be edited.
			Assert.False(driver.Grid.BeginEdit(true));
			driver.Grid.Row = 1;
			driver.Click("InsertButton");
			Assert.Null(driver.Grid[1, "BankBillID"]);
			Assert.Equal("2", driver.Grid[2, "BankBillID"].ToString());
			driver.Click("DelButton");
			// The blank row goes without a confirmation; only one appears in the messages below.
			Assert.Equal("2", driver.Grid[1, "BankBillID"].ToString());
			driver.Grid.Row = 2;
			// The ticked line is refused before any confirmation.
			driver.Click("DelButton");
			driver.Reply = DialogResult.Yes;
			driver.Grid.Row = 1;
			driver.Click("DelButton");
			Assert.Equal("3", driver.Grid[1, "BankBillID"].ToString());
			driver.Click("BalanceButton");
			Assert.Equal(2, driver.Grid.AvailabilityDataRows);
			Assert.Equal(new string[] {"非编辑状态,不能执行插行！", "非编辑状态,不能执行删行！", "当前记录已经勾对,不能删除！", "请确认是否删除当前记录！"}, driver.Messages.ToArray());
		}
	}

	[Fact]
	public void ExitSavesTheEditedLineFirst()
	{
		using (Driver driver = Open())
		{
			driver.Query("1002", "2026-03");
			driver.Click("EditButton");
			driver.Type(1, "Digest", "利息");
			driver.Click("ExitButton");
			Assert.True(driver.Form.IsDisposed || !driver.Form.Visible);
			// Exit wrote the edited digest into the XML data file before closing.
			Assert.Contains("<Digest>利息</Digest>", File.ReadAllText(driver.DataFile));
		}
	}

	[Fact]
	public void ImportReadsSheet1IntoAnEmptyPeriodOnly()
	{
		using (Driver driver = Open())
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			driver.Query("1002", "2026-03");
			driver.Click("ImportButton");
			driver.Query("1002", "2026-04");
			driver.Answer("AccCode", "1002", "KjYearPeriod", "2026-04", "ImportSource", Path.Combine(folder, "BankBillEmpty.xls"));
			driver.Click("ImportButton");
			driver.Answer("AccCode", "1002", "KjYearPeriod", "2026-04", "ImportSource", Path.Combine(folder, "BankBill.xls"));
			driver.Click("ImportButton");
			// March already has lines, the empty workbook has no data, and the third import
			// succeeds.
			Assert.Equal(new string[] {"网格中存在数据,不能进行引入操作！", "无业务数据,引入中止！", "引入成功!"}, driver.Messages.ToArray());
			Assert.Equal(4, driver.Grid.AvailabilityDataRows);
			Assert.Equal("2026-04-02", driver.Grid[1, "BillDate"]);
			Assert.Equal("1,150.00", driver.Header("BalanceStart"));
			// April starts at February's 1000 plus March's net 150; the imported lines add a net
			// 485.50.
			Assert.Equal("1,635.50", driver.Header("BalanceEnd"));
		}
	}

	[Fact]
	public void PrintHoldsTheTitleAndTheQueriedLinesAndF1ShowsHelp()
	{
		using (Driver driver = Open())
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			Directory.CreateDirectory(folder);
			// The print is expected as a new PDF in this folder, so the files already there are
			// counted first.
			int printed = Directory.GetFiles(folder, "*.pdf").Length;
			driver.Query("1002", "2026-03");
			driver.Dialogs.Enqueue(delegate(Form dialog)
			{
				// Presses OK in the print dialog.
				foreach (Control control in dialog.Controls)
					if (control.Text == "OK")
						((Button)control).PerformClick();
			});
			driver.Click("PrintButton");
			string[] files = Directory.GetFiles(folder, "*.pdf");
			// Polls every 500 ms, up to 60 times (30 seconds), until a new file appears.
			for (int wait = 0; wait < 60 && files.Length == printed; wait++, files = Directory.GetFiles(folder, "*.pdf"))
				System.Threading.Thread.Sleep(500);
			// Sorted by write time, so the last file is the newest.
			Array.Sort(files, delegate(string a, string b) { return File.GetLastWriteTime(a).CompareTo(File.GetLastWriteTime(b)); });
			// pdftotext with "-" as output writes the text to standard output.
			Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + files[files.Length - 1] + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
			string text = pdftotext.StandardOutput.ReadToEnd();
			Assert.Contains("银行对帐单", text);
			Assert.Contains("2026-03-09", text);
			// The Digest column's caption, from the printed caption line.
			Assert.Contains("摘要", text);
			// OnKeyDown is protected, so it is invoked through reflection; F1 shows the Help text
			// for the form's style code.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(driver.Form, new object[] {new KeyEventArgs(Keys.F1)});
			Assert.StartsWith("银行对帐单录入", driver.Messages[0]);
		}
	}
}
