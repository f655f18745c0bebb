/*
 * Produces a PDF from a print request with PdfSharp and returns a fixed file name relative to the
 * working directory. Template requests are parsed with PrintJson, converted in place from
 * millimetres to points, and drawn page by page through PrintTempletElementPdfSharp with the same
 * element dispatch as the canvas path. Other request types go to EditorJson. The template path
 * overwrites that file on every call.
 */
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace printer
{
  
    class PrintToPdfSharp
    {

        /// <summary>
        /// Relative path, so the file is written in the process's current directory and the same
        /// name is used by every call.
        /// </summary>
        private static readonly string Filename = "templet.data";

        /// <summary>
        /// 生成pdf打印
        /// </summary>
        /// <param name="printRequest"></param>
        /// <param name="authority"></param>
        public static string GeneratePDF(PrintRequest printRequest, Authority authority)
        {
            string type = printRequest.type;
            string template = printRequest.template;
            string datasource = printRequest.datasource;
            // A null or empty template is rejected up front, while a bad or missing datasource
            // only yields an empty dictionary.
            if (string.IsNullOrEmpty(template))
            {
                throw new PrintException("空模版");
            }
            Dictionary<string, string> datadict = PrintJson.converDatasourceJson(datasource);
            // An empty type counts as the template type; any other value takes the EditorJson
            // path, which still returns the same file name.
            if (string.IsNullOrEmpty(type) || PrintConstant.打印模版类型.Equals(type))
            {
                PrintTemplet templet = PrintJson.converTempletJson(template);
                // authority.effective is passed as nomark, so the mark is drawn only when it is
                // false.
                PrintPDFDocumentContent(templet, datadict, authority.effective);
                return Filename;
            }
            else
            {
                EditorJson.ConverDocumentJson(template);
                return Filename;
            }
        }

        /// <summary>
        /// 打印文本
        /// </summary>
        private static void PrintPDFDocumentContent(PrintTemplet templet, Dictionary<string, string> datasource, bool nomark)
        {
            System.Console.WriteLine(string.Format("nomark:{0}", nomark));
            PdfDocument printDocument = new PdfDocument();
            printDocument.Info.Title = templet.name;
            int pageCount = PrintTempletDocument.PretreatmentPageElement(templet, datasource);
            int pageNum = 1;
            PretreatmentUnitElement(templet);
            // argsdict is built once with pagenum 1, and only its pagenum entry is replaced on
            // each page.
            Dictionary<string, string> argsdict = PrintTempletDocument.PretreatmentArgsElement(templet, datasource, pageCount, pageNum);
            for(int i = 0; i < pageCount; i ++)
            {
                PdfPage page = printDocument.AddPage();
                argsdict.Remove("pagenum");
                argsdict.Add("pagenum", pageNum.ToString());
                // Landscape pages swap the template's width and height; for example, a 100 x 150
                // mm template gives a page 150 mm wide and 100 mm tall.
                if (PrintConstant.横向打印.Equals(templet.direction))
                {
                    page.Orientation = PdfSharp.PageOrientation.Landscape;
                    page.Width = XUnit.FromMillimeter(templet.height);
                    page.Height = XUnit.FromMillimeter(templet.width);
                }
                else
                {
                    page.Orientation = PdfSharp.PageOrientation.Portrait;
                    page.Width = XUnit.FromMillimeter(templet.width);
                    page.Height = XUnit.FromMillimeter(templet.height);
                }
                // A new XGraphics and drawer are made for each page, so every draw call targets
                // the page just added.
                XGraphics graphics = XGraphics.FromPdfPage(page);
                PrintTempletElementPdfSharp pelement = new PrintTempletElementPdfSharp();
                pelement.graphics = graphics;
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
            }
            // The file is written only after every page is drawn, so an exception during drawing
            // leaves any earlier file untouched.
            printDocument.Save(Filename);
        }

        /// <summary>
        /// 预处理尺寸单位
        /// </summary>
        /// <param name="template"></param>
        private static void PretreatmentUnitElement(PrintTemplet template)
        {
            // Converts millimetres to PDF points (1 mm is about 2.835 pt, so 10 becomes about
            // 28.35) and sizes from presentation units of 1/96 inch to points (12 becomes 9). As
            // in the canvas path this mutates the template, so it must run only once per template.
            foreach (PElement element in template.children)
            {
                element.ax1 = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.ax1).Value);
                element.ax2 = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.ax2).Value);
                element.ay1 = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.ay1).Value);
                element.ay2 = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.ay2).Value);
                element.size = System.Convert.ToSingle(XUnitPt.FromPresentation(element.size).Value);
                if (PrintConstant.列表元素.Equals(element.cls))
                {
                    element.titleHeight = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.titleHeight).Value);
                    element.rowHeight = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.rowHeight).Value);
                    element.footerHeight = System.Convert.ToSingle(XUnitPt.FromMillimeter(element.footerHeight).Value);
                    foreach (PListElementCol plecol in element.cols)
                    {
                        plecol.width = System.Convert.ToSingle(XUnitPt.FromMillimeter(plecol.width).Value);
                        plecol.size = System.Convert.ToSingle(XUnitPt.FromPresentation(plecol.size).Value);
                    }
                }
            }
        }


    }
}
