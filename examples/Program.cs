/*
 * Takes a document kind, a candidate's file and either an item string or the word "list", then
 * creates the matching reader and prints what it returns. Before any reader runs, it sets
 * CommonData.tmpString to the file's folder with a trailing separator and changes the current
 * directory to the application's base directory. For docx, pptx, fla and psd, "list" prints the
 * reader's shape or layer listing in one block. Otherwise each value in the reader's result is
 * printed on its own line. Too few arguments or an unknown kind returns exit code 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Models;
using ValriNo;

namespace ValriNo.Example
{
    /// <summary>
    /// 示例：做评分主程序的部分，创建阅卷类，打印它对每个评分点返回的值
    /// 用法：ValriNo.Example kind file "item string"|list [flash program]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: ValriNo.Example docx|xlsx|pptx|fla|psd|acc|htm|prog <file> <item string>|list [flash program]");
                return 1;
            }
            string kind = args[0].ToLower();
            string file = Path.GetFullPath(args[1]);
            string items = args[2];
            // The fourth argument is optional; without it the fla reader gets an empty program
            // path.
            string flashExe = args.Length > 3 ? Path.GetFullPath(args[3]) : "";
            CommonData.tmpString = Path.GetDirectoryName(file) + Path.DirectorySeparatorChar;//考生目录
            // Any relative path opened after this line resolves against the executable's base
            // directory, not the directory the command was started from.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;//ZxrdCtrlAcc.exe所在目录
            // Only the exact lowercase word "list" selects listing mode, since the comparison is
            // case-sensitive.
            bool list = items == "list";
            List<string> values = null;
            switch (kind)
            {
                case "docx":
                    if (list) Console.WriteLine(new ReadDocx().GetWordShap(file));
                    else values = new ReadDocx().GetUserDataListByItemString(file, items);
                    break;
                case "xlsx": values = new ReadXlsx().GetUserDataListByItemString(file, items); break;
                case "pptx":
                    if (list) Console.WriteLine(new ReadPptx().GetPPTShap(file, 1));
                    else values = new ReadPptx().GetUserDataListByItemString(file, items);
                    break;
                case "fla":
                    if (list) Console.WriteLine(new ReadFlax().GetFlaLayers(file, flashExe));
                    else values = new ReadFlax().GetUserDataListByItemString(file, items, '◎', flashExe);
                    break;
                case "psd":
                    if (list) Console.WriteLine(new ReadPsdx().GetPsdLayers(file));
                    else values = new ReadPsdx().GetUserDataListByItemString(file, items);
                    break;
                case "acc": values = new ReadAcc().GetUserDataListByItemString(file, items); break;
                case "htm": values = new ReadFrontPage().GetUserDataListByItemString(file, items); break;
                case "prog": values = new ReadProgram().GetUserDataListByItemString(file, items); break;
                default:
                    Console.WriteLine("unknown kind: " + kind);
                    return 1;
            }
            // In listing mode values stays null, so nothing is printed after the listing.
            if (values != null)
                foreach (string value in values) Console.WriteLine(value);
            return 0;
        }
    }
}
