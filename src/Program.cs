/*
 * Points the shared server at the data file from the first argument or BankBill.xml beside the
 * program, takes the OS user name as operator code, then runs the list-edit form.
 */
#region 公共引用的名称空间

using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.WebService;

#endregion

namespace ZENLEREX.Client.Cwzz
{
	/// <summary>
	/// 程序入口
	/// </summary>
	public class Program
	{
		/// <summary>
		///	描述: 应用服务器用第一个参数的数据文件(默认为程序目录下的 BankBill.xml), 操作员为登录名(此处没有登录)
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BankBill.xml"));
			StaticVariable.OperationUserCode = Environment.UserName;
			Application.Run(new Cwzz_BankBillListEdit());
		}
	}
}
