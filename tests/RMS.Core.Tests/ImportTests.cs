using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using RMS.DataAccess;
using RMS.Global;
using RMS.Import;
using Xunit;

namespace RMS.Core.Tests
{
    public class ImportTests
    {
        // A cross-margin workbook: sheet NIFTY, a heading row, NIFTY's own ratio 1, then RELIANCE at 0.5.
        static readonly string[] Parts = {
            "xl/workbook.xml", "<workbook xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'><sheets><sheet name='NIFTY' sheetId='1' r:id='rId1'/></sheets></workbook>",
            "xl/_rels/workbook.xml.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet' Target='worksheets/sheet1.xml'/></Relationships>",
            "xl/worksheets/sheet1.xml", "<worksheet xmlns='http://schemas.openxmlformats.org/spreadsheetml/2006/main'><sheetData>"
                + "<row r='1'><c r='A1' t='inlineStr'><is><t>Symbol</t></is></c><c r='B1' t='inlineStr'><is><t>Ratio</t></is></c></row>"
                + "<row r='2'><c r='A2' t='inlineStr'><is><t>NIFTY</t></is></c><c r='B2'><v>1</v></c></row>"
                + "<row r='3'><c r='A3' t='inlineStr'><is><t>RELIANCE</t></is></c><c r='B3'><v>0.5</v></c></row></sheetData></worksheet>"
        };

        [Fact]
        public void SegmentWiseDepositFileLandsAtTheStart()
        {
            Day.Start();
            // This row comes only from SEGDEP.CSV, imported during Day.Start.
            Assert.Single(oraaccess.GetTable("select CLIENTCD from RMSC_DEPOSIT where CLIENTCD = 'SD01' and DEPOSIT_NSEFO = 5000 and COLLATERAL_NSEFO = 700").Rows);
        }

        [Fact]
        public void ATradeFileFromAnotherDayIsReadAgainOnlyOnce()
        {
            Day.Start();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "9101\n");
            // Dated the day before the business date.
            File.SetLastWriteTime(file, Variables.BusinessDate.AddDays(-1));
            var entry = new clTradeImportMaster { FilePath = file };
            var files = new List<clTradeImportMaster> { entry };
            var watch = new clfilesizechznged();
            int restarts = 0;
            // An old_FileSize of −1 marks the file being read again from the start.
            watch.onfilechanged += (sender, e) => { if (e.old_FileSize == -1) restarts++; };

            for (int pass = 0; pass < 3; pass++)
            {
                // Each pass finds the file read whole.
                entry.FileSize = entry.FileImported = new FileInfo(file).Length;
                watch.checkstatus(ref files);
            }

            // Only the first pass restarts the file; later passes find it already read.
            Assert.Equal(1, restarts);
        }

        [Fact]
        public void CrossMarginMappingFromExcelWorkbook()
        {
            Day.Start();
            string file = Path.Combine(Variables.RMS_HOME, "crossmargin.xlsx");
            File.Delete(file);
            // A minimal xlsx: the workbook, its relationships and one sheet. Inline strings mean
            // no shared strings part is needed.
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                for (int i = 0; i < Parts.Length; i += 2)
                    using (var w = new StreamWriter(zip.CreateEntry(Parts[i]).Open())) w.Write(Parts[i + 1]);

            // FileId 36 selects the cross-margin import.
            new clGeneralImport { FileId = 36, FileName = file }.ImportFilearray();

            // The heading row is skipped. The sheet's own row gives fratio 1 and the RELIANCE row
            // gives Dsymbol and ratio 0.5.
            Assert.Single(oraaccess.GetTable("select Fsymbol from rmsc_crossmarginmapping where Fsymbol = 'NIFTY' and Dsymbol = 'RELIANCE' and ratio = 0.5 and fratio = 1 and Priority = 0").Rows);
        }
    }
}
