/*
 * Checks what all readers share: FILE items read from the folder held in CommonData.tmpString, an
 * item string split into PingFenItem fields, and the CheckFile licence check with the suffix
 * getfunString returns. The tests set static CommonData fields and ReadFrontPage reads them. That
 * is why the assembly attribute below turns off parallel runs for every test class here.
 */
using System.IO;
using System.Text;
using Models;
using ValriNo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValriNo.Tests
{
    public class CommonTests
    {
        [Fact]
        public void FileItemsReadTheCandidatesFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "valrino-file");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "answer.txt"), "Hello");
            // FILE items take their files from this folder; the page path passed below is never
            // created.
            CommonData.tmpString = dir + Path.DirectorySeparatorChar;

            var values = new ReadFrontPage().GetUserDataListByItemString(Path.Combine(dir, "page.htm"),
                "^1^^FILEANSanswer.txt^EXIS◎2^^FILEANSanswer.txt^SIZE◎3^^FILEANSanswer.txt^TEXT◎4^^FILEANSmissing.txt^EXIS");

            // "Hello" is five ASCII characters, so SIZE gives 5, and a file that is not there
            // gives NULLFILE.
            Assert.Equal(new[] { "EXIST", "5", "Hello", "NULLFILE" }, values);
        }

        [Fact]
        public void FileTextReadsUtf8WithoutBomAndStillGb2312()
        {
            string dir = Path.Combine(Path.GetTempPath(), "valrino-file");
            Directory.CreateDirectory(dir);
            // The same text is written once as UTF-8 with no byte order mark and once as GB2312
            // bytes, and both must read back equal.
            File.WriteAllBytes(Path.Combine(dir, "note.txt"), new UTF8Encoding(false).GetBytes("hello 考生"));
            File.WriteAllBytes(Path.Combine(dir, "note-gb.txt"), Encoding.GetEncoding("GB2312").GetBytes("hello 考生"));
            CommonData.tmpString = dir + Path.DirectorySeparatorChar;

            var values = new ReadFrontPage().GetUserDataListByItemString(Path.Combine(dir, "page.htm"),
                "^1^^FILE000note.txt^TEXT◎2^^FILE000note-gb.txt^TEXT");

            Assert.Equal(new[] { "hello 考生", "hello 考生" }, values);
        }

        [Fact]
        public void ItemStringGivesItemsInOrderWithEmptyFields()
        {
            // The doubled ◎ leaves an empty item, and the count of 2 shows that it is dropped. The
            // second item's empty fields come back as empty strings and its missing value as 0.
            var items = PingFenItem.GetPingItemListByStr("^1^first paragraph^PATX001^TEXT^Hello^EQ^2◎◎2^^A1^^^^", '◎');

            Assert.Equal(2, items.Count);
            Assert.Equal("first paragraph", items[0].pDescribe);
            Assert.Equal("PATX001", items[0].pRange);
            Assert.Equal("Hello", items[0].pAnswer);
            Assert.Equal(2, items[0].pValue);
            Assert.Equal("", items[1].pDescribe);
            Assert.Equal("A1", items[1].pRange);
            Assert.Equal("", items[1].pProperty);
            Assert.Equal(0, items[1].pValue);
        }

        [Fact]
        public void LicenceCheckRefusesAndValuesCarryItsSuffix()
        {
            CommonData.frmProductExeCode = "ZXRD-2014";
            CommonData.frmProductGallaroStr = "0123456789abcdef0123456789abcdef0123";
            CommonData.isSerTeacher = true;
            Assert.Equal(0, new CheckFile().getWinFileString());
            // getfunString(5, 0) gives the first six characters of the stored string.
            Assert.Equal("012345", CheckFile.getfunString(5, 0));

            // With no string stored, getWinFileString fills in a 40-character one. getfunString(3,
            // 0) then gives its first four characters, so the rule is again the first n + 1
            // characters.
            CommonData.frmProductGallaroStr = null;
            Assert.Equal(0, new CheckFile().getWinFileString());
            Assert.Equal(40, CommonData.frmProductGallaroStr.Length);
            Assert.Equal(CommonData.frmProductGallaroStr.Substring(0, 4), CheckFile.getfunString(3, 0));
        }
    }
}
