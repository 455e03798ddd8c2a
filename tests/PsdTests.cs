/*
 * Runs ReadPsdx against the layers.psd test file and checks the values and missing-item markers it
 * returns in item order. It also checks the tab-separated layer listing from GetPsdLayers, and the
 * answer for a file that holds only plain text.
 */
using System.IO;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    public class PsdTests
    {
        static readonly string psd = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "layers.psd");

        [Fact]
        public void ReadsHeaderLayersTextEffectsAndPoints()
        {
            // Layer keywords match with their spaces dropped, so "阴影 box" and "阴影box" both find a
            // layer.
            var values = new ReadPsdx().GetUserDataListByItemString(psd,
                "^1^^HEADA^WIDTH◎2^^LAYRA阴影 box^LYID◎3^^TYSHEHELLO^TEXT◎4^^DRSHA阴影box^CLOR◎5^^DRSHA阴影box^OPCT"
                + "◎6^^DRSHA阴影box^ENAB◎7^^LAYRAHidden layer^VISB◎8^^PONTA阴影 box|10,10;20,20^LST");

            Assert.Equal(new[] { "64", "3", "Hello 你好", "FF0000", "75", "True", "False", "10,10;20,20" }, values);
            Assert.False(File.Exists(psd + ".xml"));
        }

        [Fact]
        public void FindsLayersByIdAndNeighboursAndAnswersMissingOnes()
        {
            var values = new ReadPsdx().GetUserDataListByItemString(psd,
                "^1^^LAYRB4^NAME◎2^^LAYRMTITLE^NAME◎3^^LAYRNTITLE^NAME◎4^^LAYRANOPE^NAME"
                + "◎5^^DRSHATITLE^CLOR◎6^^TYSHABACKGROUND^TEXT◎7^^LAYRMHIDDENLAYER^NAME");

            // M of TITLE gives the layer that comes next, Hidden layer, and N gives 阴影 box. M of
            // HIDDENLAYER gives NULL. Names that are not found give NULL, NoDrSh or NOTYSH
            // depending on the item.
            Assert.Equal(new[] { "Title", "Hidden layer", "阴影 box", "NULL", "NoDrSh", "NOTYSH", "NULL" }, values);
        }

        [Fact]
        public void FindersDropSpacesFromTheLayerTextAndTheOtherNameAsFromTheKeyword()
        {
            // E: the text layer holding the words; V: the first text layer holding none of them;
            // after |: A the other whole name, F a part of the other name
            var values = new ReadPsdx().GetUserDataListByItemString(psd,
                "^1^^TYSHEHELLO 你好^TEXT◎2^^TYSHVHELLO 你好^TEXT◎3^^LAYRANOPE|AHIDDEN LAYER^LYID◎4^^LAYRFNOPE|FDEN LAY^LYID");

            Assert.Equal(new[] { "Hello 你好", "NULL", "5", "5" }, values);
        }

        [Fact]
        public void ListsLayersAndRefusesAFileThatIsNoPsd()
        {
            string layers = new ReadPsdx().GetPsdLayers(psd);
            // Each listing line holds the number, the name in upper case without spaces, the layer
            // id (5 matches the LYID answer in the test above) and further columns. For a text
            // layer the last column is its text.
            Assert.Contains("3\tHIDDENLAYER\t5\tFalse\tFalse", layers);
            Assert.Contains("2\tTITLE\t4\tTrue\tHello 你好", layers);

            string notPsd = Path.Combine(Path.GetTempPath(), "notpsd.psd");
            File.WriteAllText(notPsd, "text");
            // A file with no PSD content gives NoExistsFile as its first value.
            Assert.Equal("NoExistsFile", new ReadPsdx().GetUserDataListByItemString(notPsd, "^1^^LAYRA1^NAME")[0]);
        }
    }
}
