using System;
using System.IO;
using Models;
using Xunit;

namespace ValriNo.Tests
{
    public class ReadXlsxTests
    {
        // data/sales.xlsx: written by LibreOffice (sheets Sales and Notes, bold filled header, comment on B2, bar chart
        // "Quantities", merged A3:C3 and a 28.35pt row 2 on Notes, a pivot table on Notes), then D2 filled down to D4
        // by the npm package xlsx-populate, which writes the fill as Excel does: a shared formula (master D2, ref D2:D4)
        static string Data { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"); } }

        static string[] Read(string items)
        {
            return new ReadXlsx().GetUserDataListByItemString(Path.Combine(Data, "sales.xlsx"), items).ToArray();
        }

        // 许可校验拒绝时值后附加的串（读取器运行后才确定）
        static string Suffix(int i) { return CheckFile.getfunString(i, 0); }

        [Fact]
        public void WorkbookItemsAreRead()
        {
            // The FILE item looks for its name under CommonData.tmpString, so this ends with a
            // separator.
            CommonData.tmpString = Data + Path.DirectorySeparatorChar;
            var values = Read("^1^^CELL1A2^CEDC◎2^^CELL1B2^CEDC◎3^^CELL1D2^FUNC◎4^^CELL1A1^CEFB◎5^^CELL1B2^COMM"
                + "◎6^^CHAR1^CHTL◎7^^SHET22^ROHT◎8^^SHET2A3:C3^CECM◎9^^PVOT2^LOCR◎10^^FILE001sales.xlsx^EXIS");

            // Suffix is read only here, after Read has run; FUNC and EXIS values carry none.
            Assert.Equal(new[] {
                "Apple" + Suffix(8), "3" + Suffix(8), "B2*C2", "1" + Suffix(8), "Checked by Ann" + Suffix(6),
                "Quantities" + Suffix(6), "28.35" + Suffix(7), "Exist" + Suffix(7), "E3:F7" + Suffix(7), "EXIST" }, values);
            // Reading must leave no XLSX* working folder in the data directory.
            Assert.Empty(Directory.GetDirectories(Data, "XLSX*"));
        }

        [Fact]
        public void SheetIsChosenByNameOrId()
        {
            // [name] picks a sheet by name and <n> by id; Notes is sheet 2.
            var values = Read("^1^^CELL[Notes]B2^CEDC◎2^^CELL<2>A1^CEDC");

            Assert.Equal(new[] { "42" + Suffix(9), "Remarks" + Suffix(9) }, values);
        }

        [Fact]
        public void FilledDownFormulaIsBuiltFromItsSharedMaster()
        {
            // D3 and D4 hold no formula text of their own, and C2 holds a plain value.
            Assert.Equal(new[] { "B3*C3", "B4*C4", "NoFunction" }, Read("^1^^CELL1D3^FUNC◎2^^CELL1D4^FUNC◎3^^CELL1C2^FUNC"));
        }

        // data/fill.xlsx (written with python's zipfile): one sheet Grid; A1 in a second cell format (numFmtId 10);
        // D2 B2*$C$2+2 shared down to D3, an array formula in E2, A5 AVERAGE(A2:A4) shared right to B5
        [Fact]
        public void SameReaderReadsASecondWorkbookAfresh()
        {
            var reader = new ReadXlsx();
            reader.GetUserDataListByItemString(Path.Combine(Data, "sales.xlsx"), "^1^^SHET1^NLST");
            // The second call must read fill.xlsx, not reuse anything kept from sales.xlsx.
            var values = reader.GetUserDataListByItemString(Path.Combine(Data, "fill.xlsx"), "^1^^SHET1^NLST◎2^^CELL1A1^CEDS");

            Assert.Equal(new[] { "Grid-" + Suffix(6), "applyNumFmt1_numFmtId10_" + Suffix(8) }, values);
        }

        [Fact]
        public void SharedFormulaMovesOnlyItsRelativeReferences()
        {
            var values = new ReadXlsx().GetUserDataListByItemString(Path.Combine(Data, "fill.xlsx"), "^1^^CELL1D3^FUNC◎2^^CELL1B5^FUNC");

            // A5 AVERAGE(A2:A4) moved one column right gives B2:B4, while $C$2 stays fixed.
            Assert.Equal(new[] { "B3*$C$2+2", "AVERAGE(B2:B4)" }, values);
        }

        [Fact]
        public void MissingSheetCellOrChartIsSaid()
        {
            var values = Read("^1^^CELL1Z9^CEDC◎2^^CELL9A1^CEDC◎3^^CELL[Nope]A1^CEDC◎4^^CELL<7>A1^CEDC◎5^^CHAR2^CHTL");

            // Sheet misses by position, name or id all give NOSHEET*, with no suffix.
            Assert.Equal(new[] { "NoCell", "NOSHEET*", "NOSHEET*", "NOSHEET*", "NOCHART" }, values);
        }
    }
}
