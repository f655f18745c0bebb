/*
 * Holds fixed strings as static fields: the version, contact details, three edition labels whose
 * values equal their own names, and six slash-prefixed paths such as /preview and /printPDF.
 */
using System;
using System.Drawing.Printing;

namespace printer
{
    class SystemConstant
    {
        internal static string Version = "2.0.4";
        internal static string ContactQQ = "100000000";
        internal static string ContactEmail = "support@vendor.example";
        internal static string Website = "http://vendor.example";
        internal static string 标准版 = "标准版";
        internal static string 旗舰版 = "旗舰版";
        internal static string 编辑器版 = "编辑器版";
        internal static string 预览 = "/preview";
        internal static string 批量预览 = "/listpreview";
        internal static string 打印 = "/print";
        internal static string 批量打印 = "/listprint";
        internal static string 打印设置 = "/printDialog";
        internal static string 导出PDF = "/printPDF";
    }
}
