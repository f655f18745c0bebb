using System;

namespace printer
{
    /// <summary>
    /// Tokens matched by exact, case-sensitive Equals against template strings; changing a value
    /// breaks templates that already use it.
    /// </summary>
    class EditorConstant
    {
        // 对齐方式常量
        internal static String 垂直靠上 = "top";
        internal static String 垂直靠下 = "bottom";
        internal static String 垂直居中 = "middle";
        internal static String 水平靠左 = "left";
        internal static String 水平靠右 = "right";
        internal static String 水平居中 = "center";
        // 标签类别
        /// <summary>
        /// 线条渲染
        /// </summary>
        internal static String 线条渲染 = "line";
        /// <summary>
        /// 文本渲染
        /// </summary>
        internal static String 文本渲染 = "text";
        /// <summary>
        /// 图片渲染
        /// </summary>
        internal static String 图片渲染 = "image";
        /// <summary>
        /// 矩形框渲染
        /// </summary>
        internal static String 矩形框渲染 = "strokerect";
        /// <summary>
        /// 椭圆框渲染
        /// </summary>
        internal static String 椭圆框渲染 = "strokeellipse";
        /// <summary>
        /// 三角框渲染
        /// </summary>
        internal static String 三角框渲染 = "stroketriangle";
        /// <summary>
        /// 椭圆渲染
        /// </summary>
        internal static String 椭圆渲染 = "fillellipse";
        /// <summary>
        /// 纵向打印
        /// </summary>
        internal static String 纵向打印 = "portrait";
        /// <summary>
        /// 横向打印
        /// </summary>
        internal static String 横向打印 = "landscape";
        /// <summary>
        /// 授权水印颜色
        /// </summary>
        internal static String 授权水印颜色 = "#9C9C9C";
        
    }
}
