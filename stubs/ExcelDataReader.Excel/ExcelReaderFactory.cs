// Stands in for the ExcelDataReader 2.x API (namespace Excel: ExcelReaderFactory, IExcelDataReader
// with IsFirstRowAsColumnNames and AsDataSet) that clGeneralImport calls; it reads the workbook
// with the served ExcelDataReader 3.6.0.
using System.Data;
using System.IO;

namespace Excel
{
    /// <summary>
    /// Unlike ExcelDataReader 2.x, where IExcelDataReader extends IDataReader and so also offers
    /// Read, Close and Dispose, this stub's interface has only these two members.
    /// </summary>
    public interface IExcelDataReader
    {
        bool IsFirstRowAsColumnNames { get; set; }
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateBinaryReader(Stream stream)
        {
            return new Reader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(stream));
        }

        public static IExcelDataReader CreateOpenXmlReader(Stream stream)
        {
            return new Reader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream));
        }

        class Reader : IExcelDataReader
        {
            ExcelDataReader.IExcelDataReader r;
            public Reader(ExcelDataReader.IExcelDataReader r) { this.r = r; }
            public bool IsFirstRowAsColumnNames { get; set; }

            public DataSet AsDataSet()
            {
                DataSet ds = new DataSet();
                r.Reset();
                do
                {
                    DataTable t = ds.Tables.Add(r.Name);
                    bool first = IsFirstRowAsColumnNames;
                    while (r.Read())
                    {
                        for (int i = t.Columns.Count; i < r.FieldCount; i++)
                            t.Columns.Add(first && r.GetValue(i) != null ? r.GetValue(i).ToString() : "Column" + i, typeof(object));
                        if (first) { first = false; continue; }
                        DataRow row = t.NewRow();
                        for (int i = 0; i < r.FieldCount; i++)
                            row[i] = r.GetValue(i) ?? System.DBNull.Value;
                        t.Rows.Add(row);
                    }
                } while (r.NextResult());
                return ds;
            }
        }
    }
}
