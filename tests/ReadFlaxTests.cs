using System;
using System.IO;
using Models;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    // data/motion.fla: XFL zip, 640x480 at 12 fps; layers Title (shape, static text "Hello Flash"),
    // Path (guide, 120 frames), Ball (guided; motion tween frames 1-10 and 11-20 with instances of library symbol Ball)
    public class ReadFlaxTests
    {
        /// <summary>
        /// Layer digits count from 0 as in the listing: 01 is Path, 03 lies past Ball. M gives the
        /// layer listed before the named one, N the one after.
        /// </summary>
        const string JobItems = "^1^^HEAD^WITH◎2^^HEAD^RATE◎3^^LAYR0101^NAME◎4^^LAYR0101^TYPE◎5^^LAYRA001Ball^TYPE"
            + "◎6^^LAYRM001Ball^NAME◎7^^LAYRN001Title^NAME◎8^^FRAM0201^ANTP◎9^^TEXT0001^TEXT◎10^^INST0211^INFO◎11^^LAYR0301^NAME";
        static readonly string[] JobValues = { "640", "12", "Path", "guide", "guided", "Path", "Path", "motion", "Hello Flash", "Ball", "NOLayer*3" };
        /// <summary>
        /// The first row is the header; layers follow in the order LAYR items number them.
        /// </summary>
        const string LayerList = "No\tName\tType\tColor\tLocked\r\n0\tTitle\tnormal\t#4FFF4F\ttrue\r\n"
            + "1\tPath\tguide\t#FF4FFF\tfalse\r\n2\tBall\tguided\t#4F80FF\tfalse\r\n";

        // GetFlaLayers leaves its FLAX folder beside the .fla: work on a copy in a fresh folder
        static string CopyFla()
        {
            string dir = Path.Combine(Path.GetTempPath(), "valrino-fla");
            // Deleting first matters: the jsfl is searched for in every subfolder, and one left by
            // an earlier run would be found.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string fla = Path.Combine(dir, "motion.fla");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "motion.fla"), fla);
            return fla;
        }

        [Fact]
        public void XflRouteAnswersTheJobAndListsTheLayers()
        {
            string fla = CopyFla();
            Assert.Equal(JobValues, new ReadFlax().GetUserDataListByItemString(fla, JobItems));
            Assert.Equal(LayerList, new ReadFlax().GetFlaLayers(fla));
        }

        [Fact]
        public void FlashRouteWithTheStandInAnswersTheSameJob()
        {
            string fla = CopyFla();
            CommonData.dataPath = AppDomain.CurrentDomain.BaseDirectory;   // zxrditdata\370089.rar is here, not beside xunit.console
            string flashExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlashStandIn.exe");
            // Passing an executable sends the job through the Flash route; values and listing must
            // match the XFL route exactly.
            Assert.Equal(JobValues, new ReadFlax().GetUserDataListByItemString(fla, JobItems, '◎', flashExe));
            Assert.Equal(LayerList, new ReadFlax().GetFlaLayers(fla, flashExe));
            // the jsfl GetFlaLayers left holds the template's lines between the open and save lines
            string jsfl = File.ReadAllText(Directory.GetFiles(Path.GetDirectoryName(fla), "fls2xml.jsfl", SearchOption.AllDirectories)[0]);
            Assert.Contains("fl.trace(out.join(''));\r\nfl.outputPanel.save('file:///", jsfl);
        }

        [Fact]
        public void LayerNamesNotFoundOrWithoutNeighbour()
        {
            var values = new ReadFlax().GetUserDataListByItemString(CopyFla(),
                "^1^^LAYRA001Nope^NAME◎2^^LAYRM001Title^NAME◎3^^LAYRN001Ball^NAME◎4^^FRAMA005 Ball ^ANST");
            // Title is first and Ball last, so they lack an M and an N neighbour. The padded "
            // Ball " still finds Ball, and frame 5 lies in the tween whose start, counted from 0,
            // is 0.
            Assert.Equal(new[] { "NOLayerByName", "NOLayerByNameM", "NOLayerByNameN", "0" }, values);
        }

        [Fact]
        public void EveryLayerUnderAMaskOrGuideIsMaskedOrGuided()
        {
            // data/layered.fla: Mask (mask) over Red and Blue, Path (guide) over Ball and "Ball 2", then Back
            string fla = Path.Combine(Path.GetDirectoryName(CopyFla()), "layered.fla");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "layered.fla"), fla);
            var values = new ReadFlax().GetUserDataListByItemString(fla,
                "^1^^LAYR0101^TYPE◎2^^LAYR0201^TYPE◎3^^LAYR0401^TYPE◎4^^LAYRA001Ball 2^TYPE◎5^^LAYR0601^TYPE");
            // Every layer below a mask or guide takes the masked or guided type, not only the one
            // directly below; Back, outside both, stays normal.
            Assert.Equal(new[] { "masked", "masked", "guided", "guided", "normal" }, values);
        }

        [Fact]
        public void LetteredFramesCountFromFrame100()
        {
            // A5 = frame 105: inside Path's 120 frames, past Ball's 20
            var values = new ReadFlax().GetUserDataListByItemString(CopyFla(),
                "^1^^FRAM01A5^ANDU◎2^^FRAM02A5^ANDU◎3^^FRAM0211^ANST");
            // 0211 is layer 2, frame 11: the second tween, frames 11 to 20, starts at 10 counted
            // from 0.
            Assert.Equal(new[] { "120", "NoFrame", "10" }, values);
        }
    }
}
