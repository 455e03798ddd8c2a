using System;
using System.IO;
using Models;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    // slides.pptx (LibreOffice): slide 1 title "Spring Trip" + text box "Note box" (bold DejaVu Sans 24, id 48,
    // appear animation, notes "Speak slowly"); slide 2 picture "Red picture" 40*30 px, fade transition 1.5 s;
    // slide 3 (hidden) a 2x2 table Name/Score/Ann/90 ("90" links to .../score) and a text box "Visit us" linking to https://example.com/
    public class ReadPptxTests
    {
        private static readonly string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static readonly string Pptx = Path.Combine(Dir, "slides.pptx");
        // group-anim.pptx (written by hand): slide 1 text box "Title" with runs "Plain " (black) and "Rainbow" (red to blue
        // gradient), and a group holding "Star" (id 4), which the slide's one animation targets; one master whose one layout
        // is "Only Layout"; laser pointer colour FF0000
        private static readonly string GroupAnim = Path.Combine(Dir, "group-anim.pptx");

        //值后缀：注册校验不通过时读取器附加的注册串前 n 位
        private static string Sfx(int n) { return CheckFile.getfunString(n - 1, 0); }

        private static string[] Run(string items)
        {
            return new ReadPptx().GetUserDataListByItemString(Pptx, items).ToArray();
        }

        [Fact]
        public void JobAnswersItemsOnAPresentation()
        {
            // FILEANS names are resolved under CommonData.tmpString, here the data folder.
            CommonData.tmpString = Dir + Path.DirectorySeparatorChar;
            var values = Run("^1^^SHAP0101^TEXT◎2^^SHAP01BNote^TXFN◎3^^SHAP01BNote^TXFS◎4^^SHAP0102^LOTP"
                + "◎5^^SLID02^STUR◎6^^SLID01^STLY◎7^^PREN00^SCNT◎8^^TABL03010201^TEXT◎9^^SLID01^SNPT"
                + "◎10^^MSQC01BNote^SQET◎11^^SLID03|@show^TXML◎12^^FILEANSslides.pptx^EXIS");

            string s = Sfx(7);
            // A shape addressed by number carries Sfx(6 + number): shape 1 gives Sfx(7), shape 2
            // Sfx(8). Other slide items get Sfx(7); table cells and FILE items get none.
            Assert.Equal(new[] { "Spring Trip" + s, "DejaVu Sans" + s, "2400" + s, "3240000" + Sfx(8),
                "1500" + s, "tx-Title Slide" + s, "3" + s, "Ann", "Speak slowly" + s,
                "entr" + s, "show=\"0\"" + s, "EXIST" }, values);
        }

        [Fact]
        public void ShapesAreFoundByNumberNameTextAndId()
        {
            // B matches the name ignoring case, A a word of the text; the listing row gives
            // number, id, kind, name and text.
            var values = Run("^1^^SHAP0102^NAME◎2^^SHAP01BNOTE^SPNO◎3^^SHAP01AWorld^SPID◎4^^SHAP01C47^TEXT");

            string s = Sfx(7);
            Assert.Equal(new[] { "Note box" + Sfx(8), "2" + s, "48" + s, "Spring Trip" + s }, values);
            Assert.Contains("2\t48\tSp\tNote box\t-1\tHello World\r\n", new ReadPptx().GetPPTShap(Pptx, 1));
        }

        [Fact]
        public void PictureSizeComesFromTheImage()
        {
            // The size comes from the image file, and F finds the picture by that size.
            var values = Run("^1^^SHAP0201^SIZE◎2^^SHAP02F40*30^NAME");

            Assert.EndsWith("image1.png40*30" + Sfx(7), values[0]);
            Assert.Equal("Red picture" + Sfx(7), values[1]);
        }

        [Fact]
        public void MissingSlideShapeOrTableIsReported()
        {
            var values = Run("^1^^SLID05^STEF◎2^^SHAP0109^TEXT◎3^^SHAP01BZZZ^TEXT◎4^^TABL0102^TEXT");

            // Each missing level has its own marker, and none carries a suffix.
            Assert.Equal(new[] { "NOSlide*5", "NocurShapes", "NOSHAPE", "TABLENOTEXIST2/0" }, values);
        }

        [Fact]
        public void LinksAndRunColourAreReadInsideTheShapeOrCell()
        {
            var values = Run("^1^^SHAP0302|Visit^HYTS◎2^^TABL03010202^HYTS◎3^^SHAP01BNote|Hello^TXFC");

            // A link answers as target plus its text in brackets; a table cell's link carries no
            // suffix.
            Assert.Equal(new[] { "https://example.com/[Visit us]" + Sfx(8), "https://example.com/score[90]",
                "000000" + Sfx(7) }, values);
        }

        [Fact]
        public void AnimatedGroupMemberAndMissingMasterAreReported()
        {
            var values = new ReadPptx().GetUserDataListByItemString(GroupAnim, "^1^^MSQC01C4^SQNS◎2^^MSQCM201^SQCT"
                + "◎3^^TABLM201^TBCT◎4^^SLIDM2^PICT◎5^^SLIDM2^EECT◎6^^SLIDM2^LIST");

            string s = Sfx(7);
            // Star, id 4, sits inside a group, and the lookup by that id answers NOSHAPE. The file
            // has one master, so master 2 answers markers and zero counts.
            Assert.Equal(new[] { "NOSHAPE", "NoMSQC", "0", "0" + s, "0" + s, "NOSHAPES" + s }, values.ToArray());
        }

        [Fact]
        public void SecondFileGivesItsOwnLayoutRunGradientAndLaserColour()
        {
            // One reader serves two files: each call must answer from the file it is given, not
            // from the first one read.
            var reader = new ReadPptx();
            Assert.Equal("Blank Slide" + Sfx(7), reader.GetMemo(Pptx, "SLIDL2", "SPID"));
            var values = reader.GetUserDataListByItemString(GroupAnim, "^1^^SLIDL1^SPID◎2^^SHAP01BTitle|Rainbow^TXGC◎3^^PREN00^FECO");

            string s = Sfx(7);
            Assert.Equal("Only Layout" + s, values[0]);
            Assert.Contains("<a:srgbClr val=\"0000FF\" />", values[1]);
            Assert.EndsWith(s, values[1]);
            Assert.Equal("FF0000" + s, values[2]);
        }
    }
}
