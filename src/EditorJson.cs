/*
 * Turns a base64 string of gzip-compressed UTF-8 JSON into an EditorDocument. ConverDocumentJson
 * decompresses the text, parses it into a JObject, then fills the paper, info and view parts from
 * the matching top-level keys through the inherited getters. A missing or malformed field falls
 * back to the default written beside it. The paper and info sections may be absent and then take
 * all defaults, but the view array must be present.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace printer
{
    class EditorJson: ConverJson
    {
        /// <summary>
        /// 转换json获取元素信息
        /// </summary>
        /// <param name="base64">来源base64</param>
        /// <returns>目标元素集合</returns>
        public static EditorDocument ConverDocumentJson(string base64)
        {
            string jsonString = Decompress(base64);
            Console.WriteLine("解压后=" + jsonString);
            // The cast requires the top-level JSON to be an object; an array or scalar throws
            // InvalidCastException here.
            JObject json = (JObject)JsonConvert.DeserializeObject(jsonString);
            EditorDocument editor = new EditorDocument();
            editor.paper = ConverPaper(json);
            editor.info = ConverInfo(json);
            editor.view = ConverView(json);
            return editor;
        }
        /// <summary>
        /// 转换文档的相关属性
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static PaperProperty ConverPaper(JObject json)
        {
            JObject paper = (JObject)json["paper"];
            PaperProperty editorPaper = new PaperProperty();
            // When type names no entry in EditorPaper's table, such as the default custom,
            // printing uses width and height instead, read as millimetres.
            editorPaper.type = getStringValue(paper, "type", "custom");
            editorPaper.width = getFloatValue(paper, "width", 0f);
            editorPaper.height = getFloatValue(paper, "height", 0f);
            editorPaper.top = getFloatValue(paper, "top", 0f);
            editorPaper.left = getFloatValue(paper, "left", 0f);
            editorPaper.right = getFloatValue(paper, "right", 0f);
            editorPaper.bottom = getFloatValue(paper, "bottom", 0f);
            editorPaper.headerTop = getFloatValue(paper, "headerTop", 0f);
            editorPaper.footerBottom = getFloatValue(paper, "footerBottom", 0f);
            editorPaper.direction = getStringValue(paper, "direction", EditorConstant.纵向打印);
            return editorPaper;
        }
        /// <summary>
        /// 转换文档的相关属性
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static InfoProperty ConverInfo(JObject json)
        {
            JObject info = (JObject)json["info"];
            InfoProperty editorInfo = new InfoProperty();
            editorInfo.id = getStringValue(info, "id", "");
            editorInfo.name = getStringValue(info, "name", "新建文档");
            editorInfo.author = getStringValue(info, "author", "");
            editorInfo.version = getStringValue(info, "version", "1.1");
            // canvasdpi divides every element coordinate when drawing, and pagecount decides how
            // many pages are printed; 96 and 1 are used when absent.
            editorInfo.canvasdpi = getIntValue(info, "canvasdpi", 96);
            editorInfo.pagecount = getIntValue(info, "pagecount", 1);
            return editorInfo;
        }
        /// <summary>
        /// 转换文档的视图相关属性
        /// </summary>
        /// <param name="json">文档对象</param>
        /// <returns>视图集合</returns>
        private static ExpressElement[] ConverView(JObject json)
        {
            List<ExpressElement> list = new List<ExpressElement>();
            // A missing view key leaves this null and the loop throws; an entry that is not an
            // object makes the Cast throw.
            JArray view = (JArray)json["view"];
            foreach (JObject item in view.Cast<JObject>())
            {
                ExpressElement editorView = new ExpressElement();
                editorView.cls = getStringValue(item, "cls", "");
                // pageNum is compared with a zero-based page counter when printing, so 0 is the
                // first page.
                editorView.pageNum = getIntValue(item, "pageNum", 0);
                editorView.pageX = getFloatValue(item, "pageX", 0f);
                editorView.pageY = getFloatValue(item, "pageY", 0f);
                editorView.pageX1 = getFloatValue(item, "pageX1", 0f);
                editorView.pageY1 = getFloatValue(item, "pageY1", 0f);
                editorView.pageX2 = getFloatValue(item, "pageX2", 0f);
                editorView.pageY2 = getFloatValue(item, "pageY2", 0f);
                editorView.color = getStringValue(item, "color", "#000000");
                editorView.width = getFloatValue(item, "width", 0f);
                editorView.height = getFloatValue(item, "height", 0f);
                editorView.weight = getFloatValue(item, "weight", 0f);
                editorView.code = getStringValue(item, "code", "");
                // The default 160 becomes a 12-point font when drawn: 160 / 10 × 0.75.
                editorView.size = getIntValue(item, "size", 160);
                editorView.font = getStringValue(item, "font", "SimSun");
                editorView.bold = getBooleanValue(item, "bold", false);
                editorView.italic = getBooleanValue(item, "italic", false);
                editorView.script = getStringValue(item, "script", "");
                list.Add(editorView);
            }
            return list.ToArray();
        }
        /// <summary>
        /// 文档解压缩
        /// </summary>
        /// <param name="compressedBase64"></param>
        /// <returns></returns>
        private static string Decompress(string compressedBase64)
        {
            // Throws FormatException if the input is not valid base64, and the gzip stream throws
            // InvalidDataException on data that is not gzip.
            using (var ms = new System.IO.MemoryStream(Convert.FromBase64String(compressedBase64)))
            using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
            using (var output = new System.IO.MemoryStream())
            {
                // Copies the decompressed bytes in 4096-byte chunks until Read returns 0, since
                // the inflated length is not known in advance.
                byte[] buffer = new byte[4096];
                int bytesRead;

                while ((bytesRead = gzip.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, bytesRead);
                }

                byte[] utf8Bytes = output.ToArray();
                // Decoding runs once over all the bytes, so a multi-byte character split across a
                // chunk boundary is still read correctly.
                return Encoding.UTF8.GetString(utf8Bytes);
            }
        }
    }
   
}
