/*
 * Checks that ReadFrontPage answers each item of an item string with one value read from a GB2312
 * or UTF-8 HTML page, in item order: INER gives the inner text, OUTR the outer markup, ATTR the
 * attributes and LIST the number of matches.
 */
using System;
using System.IO;
using Xunit;

namespace ValriNo.Tests
{
    public class ReadFrontPageTests
    {
        // data/page.htm: a page as FrontPage writes it, in GB2312 (unclosed <p> and <br>, attributes without quotes, a table of 3 rows)
        static string Page(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name); }

        static string[] Read(string name, string items)
        {
            return new ReadFrontPage().GetUserDataListByItemString(Page(name), items).ToArray();
        }

        [Fact]
        public void PageItemsAreReadFromItsXml()
        {
            var values = Read("page.htm", "^1^^INER^html/head/title◎2^^OUTR^//a◎3^^ATTR^//img◎4^^LIST^//tr");

            Assert.Equal(new[] {
                "我的主页",
                "<a href=\"http://www.example.com/\" target=\"_blank\">友情链接</a>",
                "border=\"0\" src=\"images/logo.gif\" width=\"100\" height=\"50\" alt=\"标志\"",
                "3" }, values);
            // Reading must leave no file at the page path with ".xml" appended.
            Assert.False(File.Exists(Page("page.htm") + ".xml"));
        }

        [Fact]
        public void SecondPathIsTakenUnderTheFirstMatch()
        {
            var values = Read("page.htm", "^1^^INER^//table|tr[2]/td[1]◎2^^LIST^//table|tr/td◎3^^ATTR^html/body|p[1]");

            // A "|" splits two paths, and the second is searched under the first match, so
            // //table|tr/td counts 6 cells.
            Assert.Equal(new[] { "张三", "6", "align=\"center\"" }, values);
        }

        [Fact]
        public void PathWithoutMatchGivesNoNode()
        {
            var values = Read("page.htm", "^1^^INER^//form◎2^^LIST^html/body/ul|li◎3^^OUTR^//table|caption");

            // When the first path has no match, the value is "NoNode"; when the first path matches
            // but the second path misses, the value is "NULL".
            Assert.Equal(new[] { "NoNode", "NoNode", "NULL" }, values);
        }

        [Fact]
        public void Utf8PageIsReadAsItDeclares()
        {
            Assert.Equal(new[] { "网页标题", "你好\n" }, Read("page-utf8.htm", "^1^^INER^html/head/title◎2^^INER^html/body/p"));
        }
    }
}
