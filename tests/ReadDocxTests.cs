/*
 * Runs ReadDocx against two test documents and checks the values it returns in item order. Most of
 * these values end with the CheckFile suffix that S works out from a paragraph or section number.
 * The tests cover paragraphs, sections, headers, tables, pictures and text boxes, as well as the
 * GetWordShap listing and the markers for missing items. They also check that the second
 * document's opening paragraph is not counted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    // data/sections.docx（LibreOffice 写出）：第一段是指向 _Toc 书签的目录行，
    // 第1节 A4 纵向（页眉 "Exam Header"）：1 标题 "Chapter One"，2 含粗体红字 "bold red" 的段落，3 段，表格 2×2，4 带图片（40*20 像素）的段落；
    // 第2节横向（空页眉）：5 带文本框 "Boxed note" 的段落，6 "Last paragraph."
    // data/notice-nosect.docx（python zipfile 写出，没有节属性）：先是 Aspose 的评估说明段，其后 1 "It is " 加蓝字 "don't stop"，
    // 2 "Pictures:" 带两张图片（40*20、30*10 像素），3 "Note " 带文本框（居中段落，绿字 "Green box"），4 "Last paragraph."
    public class ReadDocxTests
    {
        static readonly string Doc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sections.docx");
        static readonly string NoticeDoc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "notice-nosect.docx");

        // 许可检查不通过时值后面的后缀（段落号、节号为 rank 时）
        static string S(int rank) { return CheckFile.getfunString(rank + 5, 0); }

        static List<string> Read(string items) { return new ReadDocx().GetUserDataListByItemString(Doc, items); }

        [Fact]
        public void JobReadsParagraphsPagesHeaderTableAndPicture()
        {
            var values = Read("^1^^PATX002^TEXT◎2^^PATX002|bold^FTFC◎3^^PAGE002^PSPW◎4^^PAGE001^PSPL◎5^^HEAD0PATXExam^TEXT"
                + "◎6^^CELL10201^TEXT◎7^^SHAP001^SIZE◎8^^PAGE001^PSCT◎9^^PATX099^TEXT");

            // Table cell values carry no suffix, and the header value takes S(0). PATX099, past
            // the last paragraph, gives OVERPARA.
            Assert.Equal(new[] { "First paragraph with bold red words." + S(2), "FF0000" + S(2), "16838" + S(2), "1417" + S(1),
                "Exam Header" + S(0), "Li Lei", "40*20" + S(1), "4" + S(1), "OVERPARA" }, values);
        }

        [Fact]
        public void ListingShowsThePictureAndTheTextBox()
        {
            string list = new ReadDocx().GetWordShap(Doc);

            Assert.Contains("1\t1\tPhoto\tred box\t4\twrapSquare-largest\r\n", list);
            Assert.Contains("2\t2\t文本框Boxed note\t", list);
        }

        [Fact]
        public void SectionsAreCountedPerParagraph()
        {
            // 第1节的节属性在第4段的 pPr 中；第2节有自己的（空）页眉
            var values = Read("^1^^PAGE001^PSCF◎2^^PAGE002^PSCF◎3^^PAGE002^PSCT◎4^^PAGE996Last^PSPO◎5^^HEA20PATX^TEXT");

            // The answers 1, 5 and 6 here, with the 4 from the first test, agree with section 1
            // holding paragraphs 1 to 4 and section 2 holding paragraphs 5 and 6. The empty header
            // gives only its suffix.
            Assert.Equal(new[] { "1" + S(1), "5" + S(2), "6" + S(2), "landscape" + S(2), S(0) }, values);
        }

        [Fact]
        public void TocLinesAreSkippedAndTextBoxTextIsReadOnce()
        {
            // 目录行不算段落（但 SDTC 取得到），共 6 段；文本框的文字在 Choice 和 Fallback 中各有一份
            var values = Read("^1^^PAPF001^PFST◎2^^SDTC001^TEXT◎3^^PATX006^TEXT◎4^^PATX007^TEXT◎5^^PATX005^TEXT");

            // Because the TOC line is skipped, PATX006 is the last paragraph and 007 lies past the
            // end. Paragraph 5 ends with the text box's words, and they appear only once.
            Assert.Equal(new[] { "Heading 1" + S(1), "Chapter One", "Last paragraph." + S(6), "OVERPARA",
                "Second section starts here.Boxed note" + S(5) }, values);
        }

        [Fact]
        public void TablesAreReadByTableRowAndColumn()
        {
            var values = Read("^1^^CELL10102^TEXT◎2^^CEPF10202^TEXT◎3^^TABL10100^ROCT◎4^^TABL10102^TBTW");

            // Table items return their values with no suffix.
            Assert.Equal(new[] { "Score", "95", "2", "4678" }, values);
        }

        [Fact]
        public void MissingItemsGiveMarkers()
        {
            var values = Read("^1^^PAGE003^PSPW◎2^^HEA30PATX^TEXT◎3^^SHAP003^SIZE◎4^^CELL10305^TEXT◎5^^TABL20101^ROCT");

            // Each kind of missing part gives its own marker. The page and header markers include
            // the section number 3, and only the header marker also carries a suffix.
            Assert.Equal(new[] { "NoPage_sec3", "NoReference_sec3" + S(0), "NoDrwing", "NoCellNode", "NTBL" }, values);
        }

        [Fact]
        public void NoticeParagraphIsDroppedWithoutRepeatingTheLast()
        {
            var values = new ReadDocx().GetUserDataListByItemString(NoticeDoc, "^1^^PATX004^TEXT◎2^^PATX005^TEXT");

            // If the opening paragraph were counted, PATX004 would give the "Note" paragraph.
            // PATX005 gives OVERPARA and does not repeat the last paragraph.
            Assert.Equal(new[] { "Last paragraph." + S(4), "OVERPARA" }, values);
        }

        [Fact]
        public void QuotedWordsShapeTextAndWordSearchAreFound()
        {
            // 997：从该词（不分大小写）起连着后面各段取至多 100 字，词不在时从第一段起
            var values = new ReadDocx().GetUserDataListByItemString(NoticeDoc,
                "^1^^PATX001|don't^FTFC◎2^^SHAP003^FTFC◎3^^SHAP003^PFAL◎4^^PATX997last^TEXT◎5^^PATX997zzz^TEXT");

            // The text box values take S(3), the suffix for the paragraph that holds the box.
            // "last" matches "Last" whatever the case. For "zzz" the text starts at the first
            // paragraph, and its 54 characters stay under the 100 limit.
            Assert.Equal(new[] { "0000FF" + S(1), "00AA00" + S(3), "center" + S(3), "Last paragraph.",
                "It is don't stopPictures:Note Green boxLast paragraph." }, values);
        }
    }
}
