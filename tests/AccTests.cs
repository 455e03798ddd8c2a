/*
 * Runs ReadAcc against the fruit.mdb test database with ◎-separated item strings and checks the
 * values it returns, one per item and in item order, including the markers for a missing table,
 * field, file or data row. Every test calls Mdb before any read, so the working directory is set
 * in each one. The tests also check that no .xml export is left beside the database, and that an
 * old export lying there is not what gets read.
 */
using System;
using System.IO;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    public class AccTests
    {
        static string Mdb()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;//ZxrdCtrlAcc.exe 所在目录
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "fruit.mdb");
        }

        [Fact]
        public void ReadsTablesFieldsRowsAndQueries()
        {
            var values = new ReadAcc().GetUserDataListByItemString(Mdb(),
                "^1^^BASE^TCUT◎2^^TABLFruit Salad^EXIS◎3^^TABLFruit|Fiber^FTYP◎4^^TABLFruit|Fiber^FPSN◎5^^TABLFruit^FCNT"
                + "◎6^^TABLFruit^DCNT◎7^^TABLFruit|Fruit^DATASugar|16◎8^^TABLFruit^FKEY◎9^^BASEFruit^PUPR");

            Assert.Equal(new[] { "5", "EXIST", "Long Integer", "2", "11", "37", "Grapes|Kumquat", "Fruit", "CASCADE" }, values);
            // Reading leaves no .xml beside the database once the values are returned.
            Assert.False(File.Exists(Mdb() + ".xml"));
        }

        [Fact]
        public void AnswersMissingTablesFieldsRowsAndReadsAQuery()
        {
            var values = new ReadAcc().GetUserDataListByItemString(Mdb(),
                "^1^^TABLNothing^EXIS◎2^^TABLFruit|Nope^FEXS◎3^^TABLFruit|Fruit^DATASugar|999◎4^^TABLFruit|Fruit^DROWSugar|18"
                + "◎5^^BASEIn Dried^QDEF◎6^^TABLFruit|Fruit^DATAVit A|39");

            Assert.Equal("NULLTABLE", values[0]);
            Assert.Equal("NULLFIELD", values[1]);
            // A DATA item whose value matches no row gives an empty string, not one of the NULL
            // markers.
            Assert.Equal("", values[2]);
            // DROW gives the whole matching row as a data element, with one attribute per field.
            Assert.StartsWith("<data Fruit=\"", values[3]);
            Assert.Contains("Sugar=\"18\"", values[3]);
            Assert.EndsWith("/>", values[3]);
            Assert.Equal("SELECT Fruit.Fruit,IIf([muffin/bread].[fruit] Is Not Null,\"Yes\",\"No\") FROM [Fruit],[Muffin/Bread]", values[4]);
            Assert.Equal("NODATA", values[5]);//"Vit A" 不能用于XPath
        }

        [Fact]
        public void ReadsTheDatabaseNotAnOldOrMissingExport()
        {
            string xml = Mdb() + ".xml";
            File.WriteAllText(xml, "<sydalin/>");//上次留下的xml

            // The answer 5 is the same as in the first test, so the empty sydalin file written
            // above was not read in place of the database.
            Assert.Equal(new[] { "5" }, new ReadAcc().GetUserDataListByItemString(Mdb(), "^1^^BASE^TCUT"));

            string missing = Path.Combine(Path.GetDirectoryName(Mdb()), "missing.mdb");
            // A missing database gives NULLFILE once for every item, whatever the item asks for.
            Assert.Equal(new[] { "NULLFILE", "NULLFILE" }, new ReadAcc().GetUserDataListByItemString(missing, "^1^^BASE^TCUT◎2^^TABLFruit^EXIS"));
            Assert.Equal("NULLFILE", new ReadAcc().GetMemo(missing, "TABLFruit", "DCNT"));
        }
    }
}
