// Stand-in for the grid vendor's GridView exports and print preview, as 007 (RMS) calls them: each
// writes the visible columns and all rows of the bound list to a file of the named format.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.DalratraGrid.Views.Grid
{
    public partial class GridView
    {
        // Header row then one row per bound item, raw values.
        List<object[]> Table()
        {
            // Takes every position of the BindingSource in order and formats values only by each
            // column's FormatString, while the library exports the rows its view shows, after
            // filtering and grouping.
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList();
            var rows = new List<object[]> { cols.Select(c => (object)HeaderOf(c)).ToArray() };
            for (int i = 0; i < (Source?.Count ?? 0); i++)
                rows.Add(cols.Select(c => GetRowCellValue(i, c)).ToArray());
            var fmt = cols.Select(c => c.DisplayFormat.FormatString).ToArray();
            for (int r = 1; r < rows.Count; r++)
                for (int i = 0; i < fmt.Length; i++)
                    if (!string.IsNullOrEmpty(fmt[i]) && rows[r][i] is IFormattable f) rows[r][i] = f.ToString(fmt[i], null);
            return rows;
        }

        List<string> Lines(string sep, bool pad)
        {
            var t = Table().Select(r => r.Select(v => Convert.ToString(v)).ToArray()).ToList();
            var w = Enumerable.Range(0, t[0].Length).Select(i => t.Max(r => r[i].Length)).ToArray();
            return t.Select(r => string.Join(sep, r.Select((v, i) => pad ? v.PadRight(w[i]) : v))).ToList();
        }

        public void ExportToText(string path) { File.WriteAllLines(path, Lines("\t", false)); }

        public void ExportToHtml(string path)
        {
            var t = Table();
            var sb = new StringBuilder("<html><body><table border=\"1\">\n");
            for (int r = 0; r < t.Count; r++)
                sb.Append("<tr>").Append(string.Concat(t[r].Select(v => (r == 0 ? "<th>" : "<td>") + WebUtility.HtmlEncode(Convert.ToString(v)) + (r == 0 ? "</th>" : "</td>")))).Append("</tr>\n");
            File.WriteAllText(path, sb.Append("</table></body></html>\n").ToString());
        }

        public void ExportToRtf(string path)
        {
            var sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Courier New;}}\\f0\\fs16\n");
            foreach (var l in Lines("\t", false))
                sb.Append(string.Concat(l.Select(ch => ch == '\t' ? "\\tab " : ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch > 127 ? "\\u" + (int)ch + "?" : ch.ToString()))).Append("\\par\n");
            File.WriteAllText(path, sb.Append("}").ToString(), Encoding.ASCII);
        }

        /// <summary>
        /// Both are written through NPOI, with numbers as numeric cells and all else as text,
        /// without the library's column formatting and appearance.
        /// </summary>
        public void ExportToXls(string path) { WriteWorkbook(new HSSFWorkbook(), path); }
        public void ExportToXlsx(string path) { WriteWorkbook(new XSSFWorkbook(), path); }

        void WriteWorkbook(IWorkbook book, string path)
        {
            var sheet = book.CreateSheet(Name ?? "Sheet1");
            var t = Table();
            for (int r = 0; r < t.Count; r++)
            {
                var row = sheet.CreateRow(r);
                for (int i = 0; i < t[r].Length; i++)
                {
                    var v = t[r][i];
                    if (StyleFormatCondition.IsNumber(v)) row.CreateCell(i).SetCellValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
                    else row.CreateCell(i).SetCellValue(Convert.ToString(v));
                }
            }
            using (var fs = File.Create(path)) book.Write(fs);
        }

        // A plain PDF 1.4: landscape A4 pages of 60 lines in Courier 8 pt.
        public void ExportToPdf(string path)
        {
            // Writes bare Courier text and turns any character above 255 into '?', while the
            // library's PDF export lays the grid out through its own printing system.
            var lines = Lines("  ", true);
            var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            for (int p = 0; p < lines.Count; p += 60)
            {
                var sb = new StringBuilder("BT /F1 8 Tf 20 575 Td 9 TL\n");
                foreach (var l in lines.Skip(p).Take(60))
                    sb.Append("(").Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                sb.Append("ET");
                objs.Add("<< /Length " + sb.Length + " >>\nstream\n" + sb + "\nendstream");
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objs.Count + " 0 R >>");
                kids.Add(objs.Count + " 0 R");
            }
            objs[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++) { offsets.Add(pdf.Length); pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n"); }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objs.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objs.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, new string(pdf.ToString().Select(ch => ch > 255 ? '?' : ch).ToArray()), Encoding.GetEncoding(28591));
        }

        /// <summary>
        /// Shows the WinForms PrintPreviewDialog over monospaced text lines, not the library's
        /// print preview window.
        /// </summary>
        public void ShowPrintPreview()
        {
            var lines = Lines("  ", true);
            int next = 0;
            var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8);
            var doc = new PrintDocument();
            doc.DefaultPageSettings.Landscape = true;
            doc.PrintPage += (s, e) =>
            {
                float y = e.MarginBounds.Top;
                for (; next < lines.Count && y + font.Height <= e.MarginBounds.Bottom; next++, y += font.Height)
                    e.Graphics.DrawString(lines[next], font, Brushes.Black, e.MarginBounds.Left, y);
                e.HasMorePages = next < lines.Count;
                if (!e.HasMorePages) next = 0;
            };
            using (var dlg = new PrintPreviewDialog { Document = doc }) dlg.ShowDialog();
        }
    }
}
