/*
 * Prepares a print template before drawing and fills in its text. List elements first get their
 * rows from the data source. In fit mode the page then grows or shrinks so every row fits;
 * otherwise the number of pages is counted from how many rows fit in each list.
 * PretreatmentArgsElement builds a string argument dictionary for a given page and recomputes each
 * list's column totals into its summary. The two ReplaceArgs overloads fill {key} placeholders
 * from those arguments or from a summary. Pretreatment changes element positions, rows and the
 * template height in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZXing;

namespace printer
{
    class PrintTempletDocument
    {
        /**
        * 预分析模板元素
        */
        public static int PretreatmentPageElement(PrintTemplet printTemplate, Dictionary<string, string> datasource) {
            //高度自适应
            if (PrintConstant.纸张高度自适应.Equals(printTemplate.paperType))
            {
                // Fit mode lays every row out on one page that grows as needed, so it reports a
                // page count of 1.
                return PretreatmentFitPageElement(printTemplate, datasource);
            }
            else {
                return PretreatmentNorPageElement(printTemplate, datasource);
            }
        }
        //预处理自适应文档
        internal static int PretreatmentFitPageElement(PrintTemplet printTemplate, Dictionary<string, string> datasource) {
            // Total height change over all list elements; it can be negative when a list's body is
            // taller than its rows need.
            float addlen = 0;
            for (int i = 0; i < printTemplate.children.Length; i++)
            {
                PElement element = printTemplate.children[i];
                if (PrintConstant.列表元素.Equals(element.cls))
                {
                    //绑定列表数据
                    if (!string.IsNullOrEmpty(element.rowdata))
                    {
                        element.rows = PretreatmentRowDataElement(datasource, element.rowdata);
                    }
                    // Height of the list body that holds rows: the box minus any title and footer
                    // band. Example: ay1 100, ay2 200, title 20 and no footer give 80.
                    float distance = element.ay2 - element.ay1;
                    if (element.title) {
                        distance = distance - element.titleHeight;
                    }
                    if (element.footer) {
                        distance = distance - element.footerHeight;
                    }
                    element.pageRowCount = element.rows.Length;
                    // Resize the box to exactly fit its rows. Continuing the example with 5 rows
                    // of height 10, the delta is 50 - 80 = -30, so ay2 becomes 170.
                    element.ay2 = element.ay2 + element.rows.Length * element.rowHeight - distance;
                    addlen += element.rows.Length * element.rowHeight - distance;
                    // Elements starting below this list's top move by the same delta. This list
                    // itself is not moved because its ay1 equals the mark, and later lists in the
                    // loop are read at their shifted positions.
                    OffsetElementAy(printTemplate, element.ay1, element.rows.Length * element.rowHeight - distance);
                }

            }
            //页面总长增加
            printTemplate.height = printTemplate.height + Convert.ToInt32(addlen);
            return 1;
        }
        //预分析模板元素-普通页面
        internal static int PretreatmentNorPageElement(PrintTemplet printTemplate, Dictionary<string, string> datasource){
            double pagecount = 1;
            for (int i = 0; i < printTemplate.children.Length; i++)
            {
                PElement element = printTemplate.children[i];
                if (PrintConstant.列表元素.Equals(element.cls))
                {
                    //绑定列表数据
                    if (!string.IsNullOrEmpty(element.rowdata))
                    {
                        element.rows = PretreatmentRowDataElement(datasource, element.rowdata);
                    }
                    float distance = element.ay2 - element.ay1;
                    if (element.title)
                    {
                        distance = distance - element.titleHeight;
                    }
                    if (element.footer)
                    {
                        distance = distance - element.footerHeight;
                    }
                    // A list whose body cannot hold one row keeps its pageRowCount and does not
                    // affect the page count.
                    if (distance >= element.rowHeight)
                    {
                        double count = Math.Floor(distance / element.rowHeight);
                        element.pageRowCount = Convert.ToInt32(count);
                        // Example: a body of 80 with rowHeight 15 gives floor(5.33) = 5 rows per
                        // page, and 12 rows need ceil(2.4) = 3 pages. The template takes the
                        // largest count over its lists, and at least 1 even when a list has zero
                        // rows.
                        pagecount = Math.Max(Math.Ceiling(element.rows.Length / count), pagecount);
                    }
                }
            }
            return Convert.ToInt32(pagecount);
        }
        public static Dictionary<string, string> PretreatmentArgsElement(
            PrintTemplet templet, 
            Dictionary<string, string> datasource,
            int pageCount, 
            int pageNum
        ){
            // System values go in first, so a data source key named date, datetime, pagecount or
            // pagenum is skipped rather than overriding them.
            Dictionary<string, string> systemargs = new Dictionary<string, string>{
                { "date" , DateTime.Now.ToString("yyyy-MM-dd") },
                { "datetime" , DateTime.Now.ToString("yyyy-MM-dd HH:mm") },
                { "pagecount" , pageCount.ToString() },
                { "pagenum" , pageNum.ToString()}
            };
            foreach (string key in datasource.Keys) {
                if (!systemargs.ContainsKey(key))
                {
                    systemargs.Add(key, datasource[key]);
                }
            }
            for (int i = 0; i < templet.children.Length; i++)
            {
                PElement element = templet.children[i];
                if (element.cls.Equals(PrintConstant.列表元素)) 
                {
                    // A new dictionary on each call, because filling an existing summary would hit
                    // keys that are already there.
                    element.summary = new Dictionary<string, decimal>{};
                    //预处理列表汇总
                    PretreatmentSummaryListElement(element, element.summary);
                } 
            }
            return systemargs;
        }
        internal static string ReplaceArgs(string str, Dictionary<string, string> args)
        {
            // Replaces each {key} whose text has no braces with its argument, and puts unknown
            // keys back unchanged. Example: "Page {pagenum}" with pagenum 2 gives "Page 2".
            return Regex.Replace(str, @"\{([^{}]+)\}", match =>
            {
                string key = match.Groups[1].Value;
                if(args.TryGetValue(key, out string value)){
                    return value;
                }
                return '{' + key+'}';
            });
        }
        internal static string ReplaceArgs(string str, Dictionary<string, decimal> args)
        {
            return Regex.Replace(str, @"\{([^{}]+)\}", match =>
            {
                // Text after the first '#' is a numeric format. Example: {asum(price)#.00} with a
                // total of 12.5 is formatted with "#.00" as 12.50; text after a second '#' is
                // ignored.
                string[] key = match.Groups[1].Value.Split('#');
                if (args.TryGetValue(key[0], out decimal value))
                {
                    if (key.Length > 1) {
                        return value.ToString("#"+key[1]);
                    }
                    return value.ToString();
                }
                // An unknown summary key prints as 0 instead of staying as a placeholder, unlike
                // the string overload.
                return "0";
            });
        }
        /**
        * 预处理列表汇总
        */
        private static void PretreatmentSummaryListElement(PElement element, Dictionary<string, decimal> summary)
        {
            for (int n = 0; n < element.cols.Length; n++)
            {
                PListElementCol col = element.cols[n];
                // Each column starts at zero under the key asum(field). Add throws on a repeated
                // key, so column fields must be distinct within one list.
                summary.Add("asum(" + col.field + ")", decimal.Zero);
            }
            for (int r = 0; r < element.rows.Length; r++)
            {
                Dictionary<string, string> rt = element.rows[r];
                for (int n = 0; n < element.cols.Length; n++)
                {
                    PListElementCol col = element.cols[n];
                    // Only cells present in the row and accepted by IsNumber are added; for
                    // example, 3 and 4.5 in one column total 7.5.
                    if (rt.ContainsKey(col.field) && PrintUtils.IsNumber(rt[col.field]))
                    {
                        string sumKey = "asum(" + col.field + ")";
                        decimal sumValue = summary[sumKey];
                        // Remove then Add stores the new running total under the same key.
                        summary.Remove(sumKey);
                        summary.Add(sumKey, (sumValue + PrintUtils.ToNumber(rt[col.field])));
                    }
                }
            }
        }
        /**
        * 处理列表数据
        */
        internal static Dictionary<string, string>[] PretreatmentRowDataElement(Dictionary<string, string> datasource, string key)
        {
            Dictionary<string, string>[] rowsArgs = new Dictionary<string, string>[] { };
            try
            {
                // A missing key and a parse exception both leave the empty array, so the caller
                // gets zero rows instead of an exception, which is only written to the console.
                if (datasource.ContainsKey(key)) {
                    Console.WriteLine("检测到key:"+key+",value:"+datasource[key]);
                    rowsArgs = PrintJson.converRowDataJson(datasource[key]);
                }
                return rowsArgs;
            }
            catch(Exception e) {
                Console.WriteLine(e.ToString());
                return rowsArgs;
            }
        }
        /**
         * 偏移元素
         */
        private static void OffsetElementAy(PrintTemplet templet, float marky, float offset)
        {
            foreach (PElement element in templet.children)
            {
                // Strictly greater: an element starting exactly at the mark stays put. Both edges
                // move, so each element keeps its height.
                if (element.ay1 > marky)
                {
                    element.ay1 = element.ay1 + offset;
                    element.ay2 = element.ay2 + offset;
                }
            }
        }
    }
}
