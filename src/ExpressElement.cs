namespace printer
{
    /// <summary>
    /// One drawable element; which fields matter depends on cls.
    /// </summary>
    class ExpressElement
    {
        /// <summary>
        /// 渲染形状
        /// </summary>
        internal string cls { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        internal int pageNum { get; set; }
        /// <summary>
        /// X轴坐标
        /// </summary>
        internal float pageX { get; set; }
        /// <summary>
        /// Y轴坐标
        /// </summary>
        internal float pageY { get; set; }
        /// <summary>
        /// X1轴坐标
        /// </summary>
        internal float pageX1 { get; set; }
        /// <summary>
        /// Y1轴坐标
        /// </summary>
        internal float pageY1 { get; set; }
        /// <summary>
        /// X2轴坐标
        /// </summary>
        internal float pageX2 { get; set; }
        /// <summary>
        /// Y2轴坐标
        /// </summary>
        internal float pageY2 { get; set; }
        /// <summary>
        /// 元素颜色
        /// </summary>
        internal string color { get; set; }
        /// <summary>
        /// 元素宽度
        /// </summary>
        internal float width { get; set; }
        /// <summary>
        /// 线宽
        /// </summary>
        internal float weight { get; set; }
        /// <summary>
        /// 元素高度
        /// </summary>
        internal float height { get; set; }
        /// <summary>
        /// 元素代码
        /// </summary>
        internal string code { get; set; }
        /// <summary>
        /// 字体
        /// </summary>
        internal string font { get; set; }
        /// <summary>
        /// 大小
        /// </summary>
        internal float size { get; set; }
        /// <summary>
        /// 是否加粗
        /// </summary>
        internal bool bold { get; set; }
        /// <summary>
        /// 是否斜体
        /// </summary>
        internal bool italic { get; set; }
        /// <summary>
        /// 元素变量
        /// </summary>
        internal string script { get; set; }
    }
}
