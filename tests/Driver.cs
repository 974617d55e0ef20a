using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZENLEREX.Client.Cwzz;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using ZENLEREX.WebService;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the bank statement form as Program does, on a server data file of its own: clicks the
/// toolbar, types into the grid, answers message boxes with Reply and other dialogs with the queued actions.
/// </summary>
public class Driver : IDisposable
{
	public Cwzz_BankBillListEdit Form = new Cwzz_BankBillListEdit();
	public GridInput Grid;
	public List<string> Messages = new List<string>();
	public DialogResult Reply = DialogResult.OK;
	public Queue<Action<Form>> Dialogs = new Queue<Action<Form>>();
	public string DataFile = Path.GetTempFileName();
	private Timer _Timer = new Timer();

	/// <summary>
	/// lines: AccCode, KjYear, Period, BillDate, FMoneyDR, FMoneyCR, CheckFlag, TranFlag of each line
	/// </summary>
	public Driver(params string[][] lines)
	{
		string xml = "<ZENLEREX>";
		for (int i = 0; i < lines.Length; i++)
			xml += string.Format("<BankBill><BankBillID>{0}</BankBillID><AccCode>{1}</AccCode><KjYear>{2}</KjYear><Period>{3}</Period><BillDate>{4}</BillDate><FMoneyDR>{5}</FMoneyDR><FMoneyCR>{6}</FMoneyCR><CheckFlag>{7}</CheckFlag><TranFlag>{8}</TranFlag></BankBill>",
				i + 1, lines[i][0], lines[i][1], lines[i][2], lines[i][3], lines[i][4], lines[i][5], lines[i][6], lines[i][7]).Replace("<FMoneyDR></FMoneyDR>", "").Replace("<FMoneyCR></FMoneyCR>", "");
		File.WriteAllText(DataFile, xml + "</ZENLEREX>");
		StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(DataFile);
		StaticVariable.OperationUserCode = "tester";
		_Timer.Interval = 100;
		_Timer.Tick += new EventHandler(Timer_Tick);
		_Timer.Start();
		Form.Show();
		Application.DoEvents();
		Grid = (GridInput)CommonFunction.FindControl(Form, "gridInputAddRow");
	}

	private void Timer_Tick(object sender, EventArgs e)
	{
		Form top = null;
		foreach (Form form in Application.OpenForms)
			if (form != Form && form.Visible)
				top = form;
		if (top != null && top.GetType().Name == "MessageBoxForm")
		{
			Messages.Add((string)top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(top));
			top.DialogResult = Reply;
		}
		else if (top != null && Dialogs.Count > 0)
			top.BeginInvoke(Dialogs.Dequeue(), top);
	}

	public void Click(string tag)
	{
		foreach (ToolBarButton button in Form.toolBarBase.Buttons)
			if ((string)button.Tag == tag)
				typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form.toolBarBase, new object[] {new ToolBarButtonClickEventArgs(button)});
		Application.DoEvents();
	}

	/// <summary>
	/// Answers the next dialog with these inputs and 确定
	/// </summary>
	public void Answer(params string[] nameValues)
	{
		Dialogs.Enqueue(delegate(Form dialog)
		{
			for (int i = 0; i < nameValues.Length; i += 2)
				CommonFunction.FindControl(dialog, nameValues[i]).Text = nameValues[i + 1];
			Press(dialog, "OkButton");
		});
	}

	public void Query(string accCode, string kjYearPeriod)
	{
		Answer("AccCode", accCode, "AccName", "银行存款", "KjYearPeriod", kjYearPeriod);
		Click("QueryButton");
	}

	public static void Press(Form dialog, string name)
	{
		((Button)CommonFunction.FindControl(dialog, name)).PerformClick();
	}

	/// <summary>
	/// Types text into a cell as a user does, then commits it
	/// </summary>
	public void Type(int row, string columnName, string text)
	{
		Grid.CurrentCell = ((DataGridView)Grid)[columnName, row - 1];
		Grid.BeginEdit(true);
		Grid.EditingControl.Text = text;
		Grid.EndEdit();
		Application.DoEvents();
	}

	public string Header(string name)
	{
		return CommonFunction.FindControl(Form, name).Text;
	}

	public void Dispose()
	{
		_Timer.Stop();
		Form.Dispose();
		File.Delete(DataFile);
	}
}
