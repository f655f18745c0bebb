namespace printer
{
    /// <summary>
    /// Margins and header/footer values are parsed but only type, width, height and direction
    /// affect printing.
    /// </summary>
    class PaperProperty
    {
        /// <summary>
        /// 纸张类型
        /// </summary>
        internal string type { get; set; }
        /// <summary>
        /// 纸张宽度
        /// </summary>
        internal float width { get; set; }
        /// <summary>
        /// 纸张高度
        /// </summary>
        internal float height { get; set; }
        /// <summary>
        /// 纸张顶部
        /// </summary>
        internal float top { get; set; }
        /// <summary>
        /// 纸张左侧
        /// </summary>
        internal float left { get; set; }
        /// <summary>
        /// 纸张右侧
        /// </summary>
        internal float right { get; set; }
        /// <summary>
        /// 纸张底部
        /// </summary>
        internal float bottom { get; set; }
        /// <summary>
        /// 页眉顶部
        /// </summary>
        internal float headerTop { get; set; }
        /// <summary>
        /// 页脚底部
        /// </summary>
        internal float footerBottom { get; set; }
        /// <summary>
        /// 打印方向
        /// </summary>
        internal string direction { get; set; }
    }
}
