namespace printer
{
    /// <summary>
    /// canvasdpi divides every coordinate, so a zero value makes positions infinite or NaN.
    /// </summary>
    class InfoProperty
    {
        /// <summary>
        /// 文档名称
        /// </summary>
        internal string name { get; set; }
        /// <summary>
        /// 模版id
        /// </summary>
        internal string id { get; set; }
        /// <summary>
        /// 作者
        /// </summary>
        internal string author { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        internal string version { get; set; }
        /// <summary>
        /// 画布dpi
        /// </summary>
        internal int canvasdpi { get; set; }
        /// <summary>
        /// 页数
        /// </summary>
        internal int pagecount { get; set; }
    }
}
