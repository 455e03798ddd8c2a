using System;
using System.Windows.Forms;

namespace Models
{
    /// <summary>
    /// 评分程序的公共数据，由评分主程序设置
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 考生答案目录
        /// </summary>
        public static string tmpString = "";
        /// <summary>
        /// 考试数据目录
        /// </summary>
        public static string ksdataPath = @"C:\ksdata";
        /// <summary>
        /// 运行程序所在目录
        /// </summary>
        public static string dataPath = Application.StartupPath;
        /// <summary>
        /// 产品执行码
        /// </summary>
        public static string frmProductExeCode = "";
        /// <summary>
        /// 产品注册串
        /// </summary>
        public static string frmProductGallaroStr = "";
        /// <summary>
        /// 是否服务器教师端
        /// </summary>
        public static bool isSerTeacher = false;
    }
}
