// Stand-in for the Jet OLE DB Excel provider (Microsoft.Jet.OLEDB.4.0, Extended Properties=Excel 8.0),
// which exists only on Windows; Mono's System.Data.OleDb throws NotImplementedException. It is declared
// in namespace ZENLEREX, where C# finds it before the System.Data.OleDb type that the form's using names,
// so no line of the form changes. Fill reads the sheet of the select's [Sheet$] from the file of the
// connection's Data Source with ExcelDataReader, its first row giving the column names as Jet does.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using ExcelDataReader;

namespace ZENLEREX
{
	/// <summary>
	/// Excel 工作表读取(Jet 替身)
	/// </summary>
	public class OleDbDataAdapter
	{
		private string _SelectCommandText;
		private string _ConnectionString;

		public OleDbDataAdapter(string selectCommandText, string connectionString)
		{
			_SelectCommandText = selectCommandText;
			_ConnectionString = connectionString;
		}

		/// <summary>
		/// 描述: 把工作表的各行读入 dataTable, 返回读入的行数
		/// </summary>
		public int Fill(DataTable dataTable)
		{
			DbConnectionStringBuilder connection = new DbConnectionStringBuilder();
			connection.ConnectionString = _ConnectionString;
			string sheet = _SelectCommandText.Substring(_SelectCommandText.IndexOf('[') + 1);
			sheet = sheet.Substring(0, sheet.IndexOf("$]"));
			int rows = 0;
			using (FileStream stream = File.OpenRead((string)connection["Data Source"]))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				while (reader.Name != sheet)
					if (!reader.NextResult())
						throw new Exception("'" + sheet + "$' 不是工作表名称。");
				if (!reader.Read())
					return 0;
				for (int i = 0; i < reader.FieldCount; i++)
					dataTable.Columns.Add(reader.IsDBNull(i) ? "F" + (i + 1) : reader.GetValue(i).ToString(), typeof(object));
				while (reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					bool empty = true;
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
						empty = empty && reader.IsDBNull(i);
					}
					if (empty)
						continue;
					dataTable.Rows.Add(values);
					rows++;
				}
			}
			return rows;
		}
	}
}
