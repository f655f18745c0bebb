using System;

namespace printer
{
    class PrintConstant
    {
        

        // 纸张高度类型
        internal static String 纸张高度自适应 = "fit";
        // 对齐方式常量
        internal static String 垂直靠上 = "top";
        internal static String 垂直靠下 = "bottom";
        internal static String 垂直居中 = "middle";
        internal static String 水平靠左 = "left";
        internal static String 水平靠右 = "right";
        internal static String 水平居中 = "center";
        //竖向横向
        internal static String 横向打印 = "1";
        internal static String 纵向打印 = "0";
        // 元素类别
        /// <summary>
        /// 线性元素
        /// </summary>
        internal static String 线性元素 = "line";
        /// <summary>
        /// 文本元素
        /// </summary>
        internal static String 文本元素 = "text";
        /// <summary>
        /// 图片元素
        /// </summary>
        internal static String 图片元素 = "image";
        /// <summary>
        /// 二维码元素
        /// </summary>
        internal static String 二维码元素 = "qrcode";
        /// <summary>
        /// 条形码元素
        /// </summary>
        internal static String 条码元素 = "barcode";
        /// <summary>
        /// 列表元素
        /// </summary>
        internal static String 列表元素 = "list";
        // 线性元素类别
        /// <summary>
        /// 椭圆类别
        /// </summary>
        internal static String 线性椭圆类别 = "1";
        /// <summary>
        /// 矩形类别
        /// </summary>
        internal static String 线性矩形类别 = "2";
        /// <summary>
        /// 线段类别
        /// </summary>
        internal static String 线性线段类别 = "0";
        // 文本元素类别
        /// <summary>
        /// 默认
        /// </summary>
        internal static String 默认类别 = "0";
        /// <summary>
        /// 变量类别
        /// </summary>
        internal static String 变量类别 = "1";
        /// <summary>
        /// 文本类别
        /// </summary>
        internal static String 文本类别 = "2";
        /// <summary>
        /// 文本单元格类型
        /// </summary>
        internal static String 文本单元格 = "text";
        /// <summary>
        /// 编辑模板类型
        /// </summary>
        internal static String 文本编辑类型 = "editor";
        /// <summary>
        /// 打印模板类型
        /// </summary>
        internal static String 打印模版类型 = "print";
    }
}
