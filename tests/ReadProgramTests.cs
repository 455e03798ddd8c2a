/*
 * Checks ReadProgram, which answers each item of a "◎"-separated item string with one line or span
 * of a Python source file, and AdditionalProg, which writes a wrapped .py file and a .vbs
 * launcher. Values come back in item order, so each expected array lines up with its item numbers.
 * A miss gives a fixed marker string instead of an exception. The AdditionalProg tests write into
 * a shared temp folder and compare the whole file text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ValriNo;
using Xunit;

namespace ValriNo.Tests
{
    public class ReadProgramTests
    {
        static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        [Fact]
        public void LineItemsOfAProgram()
        {
            string file = Data("prog.py");//UTF-8，无BOM
            var values = new ReadProgram().GetUserDataListByItemString(file,
                "^1^^LINE^1◎2^^LINE^21◎3^^CURL^学生◎4^^AFTR^def average◎5^^BEFR^return total" +
                "◎6^^FRTO^for i in range(n):|avg = average(scores)◎7^^FIND^1◎8^^FIND^2◎9^^FIN2^1◎10^^EXIT^");

            Assert.Equal(new[] {
                "# -*- coding: utf-8 -*-",
                "No find21 code",
                "print(\"学生\", name, end=\" \")",
                "    total = 0",
                "        total = total + s",
                "    #********found********$$    scores.append(int(input()))$$avg = average(scores)$$",
                "    scores.append(int(input()))",
                "print(\"平均分\", avg)  # 输出平均分",
                "    scores.append(int(input()))avg = average(scores)",
                string.Join("$", File.ReadAllLines(file, Encoding.UTF8)),
            }, values);
        }

        [Fact]
        public void Gb2312ProgramReadsTheSameLines()
        {
            var values = new ReadProgram().GetUserDataListByItemString(Data("prog_gb.py"),
                "^1^^LINE^2◎2^^CURL^最高分");

            Assert.Equal(new[] { "# 计算成绩的平均分", "print(\"最高分\", max(scores))" }, values);
        }

        [Fact]
        public void MissingMarksWordsAndEndLine()
        {
            var values = new ReadProgram().GetUserDataListByItemString(Data("prog.py"),
                "^1^^FIND^3◎2^^FRTO^print(\"最高分\", max(scores))|no such line◎3^^FRTO^no such line|x" +
                "◎4^^CURL^no such word◎5^^BEFR^coding: utf-8");

            // When FRTO finds no end mark, it runs to the last line. BEFR on the first line finds
            // no line before it.
            Assert.Equal(new[] {
                "No found Line Dada",
                "print(\"完成\")$$",
                "",
                "No find Line Dada",
                "No find Line Number",
            }, values);
        }

        [Fact]
        public void InitPyFileCopiesPrintsIntoTheOutputFile()
        {
            // CreateDirectory does nothing if the folder already exists, so both tests can share
            // it.
            string dir = Path.Combine(Path.GetTempPath(), "valrino-prog");
            Directory.CreateDirectory(dir);
            string pyFile = Path.Combine(dir, "run.py");
            var lines = new List<string> { "x = 1", "print(\"a\", x, end=\" \")  # 注释", "# print(x)", "print(x)" };

            new AdditionalProg().InitPyFile(lines, pyFile, @"C:\ksdata\out.txt");

            // Each uncommented print line is kept and is followed by a copy that calls fzxrdprint,
            // with its trailing comment cut off. "# print(x)" gets no copy, and the backslashes in
            // the output path become slashes.
            Assert.Equal("fzxrd=open(r\"C:/ksdata/out.txt\",\"w\")\r\n" +
                "fzxrdprint=lambda *args, **kwargs: print(*args, file=fzxrd, **kwargs)\r\n" +
                "x = 1\r\n" +
                "print(\"a\", x, end=\" \")  # 注释\r\n" +
                "fzxrdprint(\"a\", x, end=\" \")  \r\n" +
                "# print(x)\r\n" +
                "print(x)\r\n" +
                "fzxrdprint(x)\r\n" +
                "fzxrd.close()\r\n", File.ReadAllText(pyFile, Encoding.UTF8));
        }

        [Fact]
        public void InitVbsFileQuotesPathsWithSpaces()
        {
            string dir = Path.Combine(Path.GetTempPath(), "valrino-prog");
            Directory.CreateDirectory(dir);
            string vbsFile = Path.Combine(dir, "run.vbs");

            new AdditionalProg().InitVbsFile(@"C:\Program Files\Python34\python.exe", @"C:\My Exam\run.py", new List<string> { "5", "3" }, vbsFile);

            // Each path is wrapped in doubled quotes so its spaces survive. Each input is sent
            // followed by CR LF, and nothing follows the last one.
            Assert.Equal("set wshell=createobject(\"wscript.shell\")\r\n" +
                "wshell.run \"\"\"C:\\Program Files\\Python34\\python.exe\"\" \"\"C:\\My Exam\\run.py\"\"\",1\r\n" +
                "wscript.sleep 400\r\n" +
                "wshell.sendkeys \"5\"&chr(13)&chr(10)&\"3\"&chr(13)&chr(10)", File.ReadAllText(vbsFile, Encoding.ASCII));
        }
    }
}
