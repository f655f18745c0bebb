/*
 * Turns JSON text into the objects the printing code consumes: a template with its drawing
 * elements, list columns and row data, and flat string dictionaries of data source values.
 * Template parsing reads the top-level object, then walks each entry of children through
 * converElement and attaches its cols and rows. Any failure inside that walk surfaces as a
 * PrintException. Each property read passes a fixed default to the inherited getStringValue,
 * getIntValue, getFloatValue and getBooleanValue helpers. Data source values are flattened to
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace printer
{
    class PrintJson : ConverJson
    {

        /// <summary>
        /// 转换模版json
        /// </summary>
        /// <param name="jsonstr"></param>
        /// <returns></returns>
        public static PrintTemplet converTempletJson(string jsonstr)
        {

            PrintTemplet template = new PrintTemplet();
            // The cast assumes the top-level JSON is an object; an array or scalar fails here with
            // an invalid cast rather than a PrintException.
            JObject body = (JObject)JsonConvert.DeserializeObject(jsonstr);
            template.paperType = getStringValue(body, "paperType", "custom");
            // Width and height are kept as read; both renderers later treat them as millimetres,
            // converting them to hundredths of an inch or to PDF page sizes.
            template.width = getIntValue(body, "width", 0);
            template.height = getIntValue(body, "height", 0);
            template.name = getStringValue(body, "name", "新建文档");
            // The renderers treat any direction other than PrintConstant.横向打印 as portrait, so this
            // default and unknown values behave the same.
            template.direction = getStringValue(body, "direction", PrintConstant.纵向打印);
            // An empty name never changes the printer, because the renderers switch printers only
            // when FindPrinter finds an exact match.
            template.printerName = getStringValue(body, "printerName", "");
            template.version = getIntValue(body, "version", 0);
            template.children = getChildren(body);
            return template;
        }

        /// <summary>
        /// 转换数据源json数组
        /// </summary>
        /// <param name="jsonstr"></param>
        /// <returns></returns>
        public static Dictionary<string, string> [] converDatasourceJsonArray(string jsonstr)
        {
            // Converts a JSON array of objects into one string dictionary per object, keeping
            // array order; for example [{"a":1},{"a":"x"}] gives two dictionaries, with a = "1" in
            // the first and a = "x" in the second.
            List<Dictionary<string, string>> rowsdata = new List<Dictionary<string, string>>();
            JArray jarray = JsonConvert.DeserializeObject<JArray>(jsonstr);
            // The foreach casts each array item to JObject, so an array holding a bare number or
            // string throws InvalidCastException.
            foreach (JObject ele in jarray)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                foreach (KeyValuePair<string, JToken> keyValuePair in ele)
                {
                    // ToString keeps plain text for strings and numbers, but a nested object or
                    // array becomes its JSON text. Add cannot collide because property names
                    // within a JObject are unique.
                    dict.Add(keyValuePair.Key, keyValuePair.Value.ToString());                    
                }
                rowsdata.Add(dict);
            }
            return rowsdata.ToArray();
        }

        /// <summary>
        /// 转换数据源json
        /// </summary>
        /// <param name="jsonstr"></param>
        /// <returns></returns>
        public static Dictionary<string, string> converDatasourceJson(string jsonstr)
        {
            // Lenient parse: null, empty or the literal text undefined give an empty dictionary,
            // and a parse or cast error is written to the console instead of being thrown.
            Dictionary<string, string> datasource = new Dictionary<string, string>();
            try
            {
                if (!String.IsNullOrEmpty(jsonstr) && !"undefined".Equals(jsonstr))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(jsonstr);
                    foreach (KeyValuePair<string, JToken> keyValuePair in jobj)
                    {
                        datasource.Add(keyValuePair.Key, keyValuePair.Value.ToString());
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            // The result is never null, so callers can pass it on even when the input was
            // unusable.
            return datasource;
        }

        /// <summary>
        /// 转换行数据json
        /// </summary>
        /// <param name="jsonstr"></param>
        /// <returns></returns>
        public static Dictionary<string, string> [] converRowDataJson(string jsonstr)
        {
            // Unlike the other methods, this one parses with System.Text.Json and a JsonConverter
            // instance registered in its options. The top-level JSON must be an array to fit
            // Dictionary<string, string>[], and a null string throws ArgumentNullException.
            var options = new JsonSerializerOptions
            {
                Converters = { new JsonConverter() }
            };
            return System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>[]>(jsonstr, options);
        }        

        #region 转换 子元素 元素
        /// <summary>
        /// 转换元素数组
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static PElement[] getChildren(JObject json)
        {
            // json["children"] is null when the key is absent, and ToList then throws
            // ArgumentNullException here, outside the try, so that case reaches the caller
            // unwrapped.
            List< JToken> array = json["children"].ToList();
            try
            {
                List<PElement> elements = new List<PElement>();
                foreach (JToken item in array)
                {
                    // cols and rows are read for every child, not only for list elements. A child
                    // without them gets empty arrays, so later loops over cols and rows need no
                    // null checks.
                    PElement element = converElement(item);
                    element.cols = getListCols(item);
                    element.rows = getListRows(item);
                    elements.Add(element);
                }
                return elements.ToArray();
            }
            catch(Exception e)
            {
                // 有元素转换失败时报错，不静默打印空白模版
                throw new PrintException("模版元素错误:" + e.Message);
            }
        }

        /// <summary>
        /// 获取列表元素里元素数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static PListElementCol[] getListCols(JToken json)
        {
            // JObject.FromObject throws on a token that is not an object, which the caller's catch
            // then reports as a template error.
            if (JObject.FromObject(json).ContainsKey("cols"))
            {
                // Each cols entry becomes a PListElementCol through converListElementCol, keeping
                // array order.
                List<JToken> array = json["cols"].ToList();
                List<PListElementCol> elements = new List<PListElementCol>();
                foreach (JToken item in array)
                {
                    elements.Add(converListElementCol(item));
                }
                return elements.ToArray();
            }
            // Absent cols gives an empty array rather than null.
            return new PListElementCol[0];
        }

        /// <summary>
        /// 获取列表元素里行数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        private static Dictionary<string, string>[] getListRows(JToken json)
        {
            // Uses the same key test as getListCols. Each row is converted with ToObject into a
            // string dictionary, so numeric cells arrive as text.
            if (JObject.FromObject(json).ContainsKey("rows"))
            {
                List<JToken> array = json["rows"].ToList();
                List<Dictionary<string, string>> elements = new List<Dictionary<string, string>>();
                foreach(JToken item in array)
                {
                    // A row that is not a JSON object fails in ToObject, and getChildren's catch
                    // reports it as a template error.
                    elements.Add(item.ToObject<Dictionary<string, string>>());
                }        
                return elements.ToArray();
            }
            return new Dictionary<string, string>[0];
        }

        /// <summary>
        /// json数据转换元素
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static PElement converElement(JToken item)
        {
            // Reads every drawing property of one element with its default. Coordinates and list
            // heights stay in the units the renderers later convert as millimetres; their
            // PretreatmentUnitElement rewrites these fields in place.
            PElement template = new PElement
            {
                //子元素类型
                cls = getStringValue(JObject.FromObject(item), "cls", ""),
                // 起始坐标x
                ax1 = getFloatValue(JObject.FromObject(item), "ax1", 0f),
                // 起始坐标y
                ay1 = getFloatValue(JObject.FromObject(item), "ay1", 0f),
                // 终点坐标x
                ax2 = getFloatValue(JObject.FromObject(item), "ax2", 0f),
                // 终点坐标y
                ay2 = getFloatValue(JObject.FromObject(item), "ay2", 0f),
                // 颜色
                color = getStringValue(JObject.FromObject(item), "color", "#000000"),
                // 元素类型  text qrcode barcode text-variable
                type = getStringValue(JObject.FromObject(item), "type", ""),
                // 尺寸大小
                size = getIntValue(JObject.FromObject(item), "size", 12),
                // 线宽
                weight = getIntValue(JObject.FromObject(item), "weight", 1),
                // 文本
                text = getStringValue(JObject.FromObject(item), "text", ""),
                // 字体
                font = getStringValue(JObject.FromObject(item), "font", "SimSun"),
                // 横向排列方式
                align = getStringValue(JObject.FromObject(item), "align", PrintConstant.水平靠左),
                // 纵向排列方式
                vertical = getStringValue(JObject.FromObject(item), "vertical", PrintConstant.垂直居中),
                // 斜体
                italic = getBooleanValue(JObject.FromObject(item), "italic", false),
                // 粗体
                bold = getBooleanValue(JObject.FromObject(item), "bold", false),
                // 变量编码
                code = getStringValue(JObject.FromObject(item), "code", "0"),
                // 是否要边框
                border = getBooleanValue(JObject.FromObject(item), "border", true),
                borderWeight = getIntValue(JObject.FromObject(item), "borderWeight", 1),
                // 边框颜色
                borderColor = getStringValue(JObject.FromObject(item), "borderColor", "#000000"),
                // 列表元素-表头
                title = getBooleanValue(JObject.FromObject(item), "title", true),
                // 列表元素-表头高度mm
                titleHeight = getFloatValue(JObject.FromObject(item), "titleHeight", 10),
                // 列表元素-数据
                rowdata = getStringValue(JObject.FromObject(item), "rowdata", ""),
                // 列表元素-斑马纹
                rowfill = getBooleanValue(JObject.FromObject(item), "rowfill", false),
                // 列表元素-数据高度mm
                rowHeight = getFloatValue(JObject.FromObject(item), "rowHeight", 10),
                // 列表元素-表尾
                footer = getBooleanValue(JObject.FromObject(item), "footer", false),
                // 列表元素-表尾高度mm
                footerHeight = getFloatValue(JObject.FromObject(item), "footerHeight", 10),
            };
            // The sixteen edge flags for footer, title and rows default to the element's border
            // value, which is only known once the initializer has run. For example, border false
            // with no titleTop key gives titleTop false, while an explicit titleTop true still
            // turns that edge on.
            template.footerTop = getBooleanValue(JObject.FromObject(item), "footerTop", template.border);
            template.footerLeft = getBooleanValue(JObject.FromObject(item), "footerLeft", template.border);
            template.footerRight = getBooleanValue(JObject.FromObject(item), "footerRight", template.border);
            template.footerBottom = getBooleanValue(JObject.FromObject(item), "footerBottom", template.border);
            template.titleTop = getBooleanValue(JObject.FromObject(item), "titleTop", template.border);
            template.titleLeft = getBooleanValue(JObject.FromObject(item), "titleLeft", template.border);
            template.titleRight = getBooleanValue(JObject.FromObject(item), "titleRight", template.border);
            template.titleBottom = getBooleanValue(JObject.FromObject(item), "titleBottom", template.border);
            template.rowTop = getBooleanValue(JObject.FromObject(item), "rowTop", template.border);
            template.rowLeft = getBooleanValue(JObject.FromObject(item), "rowLeft", template.border);
            template.rowRight = getBooleanValue(JObject.FromObject(item), "rowRight", template.border);
            template.rowBottom = getBooleanValue(JObject.FromObject(item), "rowBottom", template.border);
            template.titleInside = getBooleanValue(JObject.FromObject(item), "titleInside", template.border);
            template.rowInsideV = getBooleanValue(JObject.FromObject(item), "rowInsideV", template.border);
            template.rowInsideH = getBooleanValue(JObject.FromObject(item), "rowInsideH", template.border);
            template.footerInside = getBooleanValue(JObject.FromObject(item), "footerInside", template.border);
            return template;
        }

        /// <summary>
        /// 转换列表元素里元素数据
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static PListElementCol converListElementCol(JToken item)
        {
            // Builds one list column from its JSON object. width defaults to 20 and, like element
            // geometry, is later converted from millimetres by the renderers; size defaults to 12
            // and is scaled the same way as element sizes.
            return new PListElementCol()
            {
                field = getStringValue(JObject.FromObject(item), "field", "0"),
                title = getStringValue(JObject.FromObject(item), "title", ""),
                display = getStringValue(JObject.FromObject(item), "display", PrintConstant.文本单元格),//text barcode qrcode
                font = getStringValue(JObject.FromObject(item), "font", "SimSun"),
                color = getStringValue(JObject.FromObject(item), "color", "#000000"),
                size = getIntValue(JObject.FromObject(item), "size", 12),
                bold = getBooleanValue(JObject.FromObject(item), "bold", false),
                italic = getBooleanValue(JObject.FromObject(item), "italic", false),
                align = getStringValue(JObject.FromObject(item), "align", PrintConstant.水平靠左),
                vertical = getStringValue(JObject.FromObject(item), "vertical", PrintConstant.垂直居中),
                width = getFloatValue(JObject.FromObject(item), "width", 20),
                padding = getFloatValue(JObject.FromObject(item), "padding", 1),
                footerText = getStringValue(JObject.FromObject(item), "footerText", ""),
                footerColspan = getIntValue(JObject.FromObject(item), "footerColspan", 1),
            };
        }

        #endregion

    }
}
