/*
 * Renders a parsed template onto System.Drawing print pages, either for one data record or for
 * several records printed back to back. Both entry points configure the PrintDocument (custom
 * paper size, orientation, name, and printer when installed) and convert the template geometry in
 * place to hundredths of an inch. They then hook BeginPrint and PrintPage handlers that keep page
 * counters in captured locals. Each PrintPage call dispatches every child element by cls,
 * optionally draws the mark, and sets HasMorePages. The handlers run when the caller invokes
 * Print; the return value is the expected page count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace printer
{
    class PrintToCanvas
    {
        #region 打印上下文函数

        internal static int ListPrintDocumentContent(PrintDocument printDocument, PrintTemplet templet, Dictionary<string, string>[] datasource, bool nomark)
        {
            Console.WriteLine(string.Format("nomark:{0}", nomark));
            int totalpage = 0;
            for(int i = 0; i < datasource.Length; i++)
            {
                // Each record's page count is stored in that record under _peach_gloat_pagecount
                // so the page handler can tell where one record ends. The dictionaries are changed
                // in place, and Add throws if a record already carries that key, for instance when
                // the same array is set up twice.
                int pageCount = PrintTempletDocument.PretreatmentPageElement(templet, datasource[i]);
                datasource[i].Add("_peach_gloat_pagecount", pageCount.ToString());
                totalpage += pageCount;
            }
            // listIndex selects the current record and listPageNum the page within it. BeginPrint
            // resets both, so printing the same document again starts from the first record.
            int listIndex = 0;
            int listPageNum = 1;
            printDocument.BeginPrint += delegate { listIndex = 0; listPageNum = 1; };
            // Width and height go from millimetres to hundredths of an inch, the unit PaperSize
            // uses; for example, 100 x 150 becomes 394 x 591.
            PaperSize pageSize = new PaperSize("Custom Size", 0, 0);
            pageSize.Width = switchInchUnit(templet.width);
            pageSize.Height = switchInchUnit(templet.height);
            printDocument.DefaultPageSettings.PaperSize = pageSize;
            printDocument.DefaultPageSettings.Landscape = PrintConstant.横向打印.Equals(templet.direction) ? true : false;
            printDocument.DocumentName = templet.name;
            printDocument.PrinterSettings.PrintFileName = templet.name;
            // The template's printer is used only when an installed printer has exactly that name;
            // otherwise the document keeps its current printer.
            if (PrintDevice.FindPrinter(templet.printerName))
            {
                printDocument.PrinterSettings.PrinterName = templet.printerName;
            }
            // Unit conversion mutates the template's elements, so it must run once per template;
            // running it again would scale the values a second time.
            PretreatmentUnitElement(templet);
            printDocument.PrintPage += delegate (object sender, PrintPageEventArgs e)
			{
                int pageCount = Convert.ToInt32(datasource[listIndex]["_peach_gloat_pagecount"]);
                // 列表绑定当前记录的数据
                foreach (PElement element in templet.children)
                {
                    // Before drawing, each list element that has a rowdata value gets its rows
                    // rebuilt from the current record, replacing rows parsed from the template or
                    // bound for the previous record.
                    if (PrintConstant.列表元素.Equals(element.cls) && !string.IsNullOrEmpty(element.rowdata))
                    {
                        element.rows = PrintTempletDocument.PretreatmentRowDataElement(datasource[listIndex], element.rowdata);
                    }
                }
                // Arguments are rebuilt on every page from the current record, and pagenum is then
                // set to the page number within that record, so it restarts at 1 for each record.
                Dictionary<string, string> argsdict = PrintTempletDocument.PretreatmentArgsElement(templet, datasource[listIndex], pageCount, listPageNum);
                argsdict.Remove("pagenum");
                argsdict.Add("pagenum", listPageNum.ToString());
                // On printer graphics the Display unit is one hundredth of an inch, which matches
                // the converted coordinates.
                e.Graphics.PageUnit = GraphicsUnit.Display;
                PrintTempletElementCanvas pelement = new PrintTempletElementCanvas();
                pelement.graphics = e.Graphics;
                foreach (PElement element in templet.children)
                {
                    if (PrintConstant.线性元素.Equals(element.cls))
                    {
                        pelement.DrawLineElement(element);
                    }
                    else if (PrintConstant.文本元素.Equals(element.cls))
                    {
                        pelement.DrawTextElement(element, argsdict);
                    }
                    else if (PrintConstant.图片元素.Equals(element.cls))
                    {
                        pelement.DrawImageElement(element);
                    }
                    else if (PrintConstant.二维码元素.Equals(element.cls))
                    {
                        pelement.DrawQrcodeElement(element, argsdict);
                    }
                    else if (PrintConstant.条码元素.Equals(element.cls))
                    {
                        pelement.DrawBarcodeElement(element, argsdict);
                    }
                    else if (PrintConstant.列表元素.Equals(element.cls))
                    {
                        pelement.DrawListElement(element, listPageNum, argsdict);
                    }
                }
                // 每页绘制一次授权水印
                if (!nomark)
                {
                    pelement.DrawMarkElement();
                }
                // Trace for two records of 2 and 1 pages: after page 1 the counter is 2 (more
                // pages). After page 2 it passes 2, so printing moves to record 1, page 1 (more).
                // After page 3 listIndex becomes 2 and printing stops.
                listPageNum++;
                if (listPageNum > pageCount)
                {
                    listPageNum = 1;
                    listIndex++;
                }
                // The bound uses pageCount of the record just printed. After advancing to a new
                // record listPageNum is 1, so the test passes whenever that count was at least 1.
                e.HasMorePages = listIndex < datasource.Length && listPageNum <= pageCount ? true : false;
            };
            return totalpage;
        }

        /// <summary>
        /// 打印文本
        /// </summary>
        internal static int PrintDocumentContent(PrintDocument printDocument, PrintTemplet templet, Dictionary<string, string> datasource, bool nomark)
        {
            Console.WriteLine(string.Format("nomark:{0}", nomark));
            // Single-record variant: the page count comes from the one data source, and argsdict
            // is built once before printing, with only its pagenum entry changing per page.
            int pageCount = PrintTempletDocument.PretreatmentPageElement(templet, datasource);
            int pageNum = 1;
            PaperSize pageSize = new PaperSize("Custom Size", 0, 0);
            pageSize.Width = switchInchUnit(templet.width);
            pageSize.Height = switchInchUnit(templet.height);
            printDocument.DefaultPageSettings.PaperSize = pageSize;
            printDocument.DefaultPageSettings.Landscape = PrintConstant.横向打印.Equals(templet.direction) ? true : false;
            printDocument.DocumentName = templet.name;
            printDocument.PrinterSettings.PrintFileName = templet.name;
            if (PrintDevice.FindPrinter(templet.printerName))
            {
                printDocument.PrinterSettings.PrinterName = templet.printerName;
            }
            PretreatmentUnitElement(templet);
            Dictionary<string,string> argsdict = PrintTempletDocument.PretreatmentArgsElement(templet, datasource, pageCount, pageNum);
            // BeginPrint resets the counter so a repeated Print call starts at page 1 again.
            printDocument.BeginPrint += delegate { pageNum = 1; };
            printDocument.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                argsdict.Remove("pagenum");
                argsdict.Add("pagenum", pageNum.ToString());
                e.Graphics.PageUnit = GraphicsUnit.Display;
                PrintTempletElementCanvas pelement = new PrintTempletElementCanvas();
                pelement.graphics = e.Graphics;
                foreach (PElement element in templet.children)
                {
                    if (PrintConstant.线性元素.Equals(element.cls))
                    {
                        pelement.DrawLineElement(element);
                    }
                    else if (PrintConstant.文本元素.Equals(element.cls))
                    {
                        pelement.DrawTextElement(element, argsdict);
                    }
                    else if (PrintConstant.图片元素.Equals(element.cls))
                    {
                        pelement.DrawImageElement(element);
                    }
                    else if (PrintConstant.二维码元素.Equals(element.cls))
                    {
                        pelement.DrawQrcodeElement(element, argsdict);
                    }
                    else if (PrintConstant.条码元素.Equals(element.cls))
                    {
                        pelement.DrawBarcodeElement(element, argsdict);
                    }
                    else if (PrintConstant.列表元素.Equals(element.cls))
                    {
                        pelement.DrawListElement(element, pageNum, argsdict);
                    }
                }
                if (!nomark)
                {
                    pelement.DrawMarkElement();
                }
                pageNum++;
                // Stops after pageCount pages; with 3 pages, for example, the handler runs with
                // pageNum 1, 2 and 3.
                e.HasMorePages = pageNum <= pageCount ? true : false;
            };
            return pageCount;
        }
        #endregion

        #region 尺寸单位转换函数

        /// <summary>
        /// 预处理尺寸单位
        /// </summary>
        /// <param name="template"></param>
        private static void PretreatmentUnitElement(PrintTemplet template)
        {
            // Converts coordinates, list heights and column widths from millimetres to hundredths
            // of an inch, and font sizes with switchPointUnit. Columns are only walked for list
            // elements.
            foreach(PElement element in template.children)
            {
                element.ax1 = switchInchUnit(element.ax1);
                element.ax2 = switchInchUnit(element.ax2);
                element.ay1 = switchInchUnit(element.ay1);
                element.ay2 = switchInchUnit(element.ay2);
                element.size = switchPointUnit(element.size);
                if (PrintConstant.列表元素.Equals(element.cls))
                {
                    element.titleHeight = switchInchUnit(element.titleHeight);
                    element.rowHeight = switchInchUnit(element.rowHeight);
                    element.footerHeight = switchInchUnit(element.footerHeight);
                    foreach(PListElementCol plecol in element.cols)
                    {
                        plecol.width = switchInchUnit(plecol.width);
                        plecol.size = switchPointUnit(plecol.size);
                    }
                }
            }
        }

        private static float switchInchUnit(float value)
        {
            // Multiplying by 0.03937 inch per millimetre and then by 100 gives hundredths of an
            // inch; for example, 10 becomes 39.37.
            return value * 0.03937f * 100; 
        }
        
        private static int switchInchUnit(int value)
        {
            // Integer variant for paper sizes. Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even neighbour, so 210 becomes 827 (from 826.77).
            return Convert.ToInt32(value * 0.03937f * 100);
        }
        
        private static float switchPointUnit(float value)
        {
            // Scales a size by 0.75; for example, 12 becomes 9.
            return value * 0.75f;
        }

        #endregion

    }
}
