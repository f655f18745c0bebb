/*
 * Prints an EditorDocument through System.Drawing printing. PrintDocumentContent sets paper size,
 * orientation and document name on the PrintDocument, then attaches BeginPrint and PrintPage
 * handlers that share a page counter. Nothing is drawn until the caller starts printing or a
 * preview. Each PrintPage call draws every element whose pageNum equals the counter, scaling
 * coordinates by the canvas dpi, adds a watermark text unless nomark is set, and advances the
 * counter. The private helpers resolve the paper size and convert units and styles.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;

namespace printer
{
    class EditorToCanvas
    {
        /// <summary>
        /// 打印文档内容
        /// </summary>
        /// <param name="printDocument"></param>
        /// <param name="templet"></param>
        /// <param name="nomark">水印标识</param>
        internal static void PrintDocumentContent(PrintDocument printDocument, EditorDocument templet, bool nomark)
        {
            // 预处理纸张大小
            PretreatmentPaper(printDocument, templet.paper);
            // Orientation is set after the paper size has been chosen, and only the exact string
            // landscape turns it on; any other direction, including a missing one, prints
            // portrait.
            printDocument.DefaultPageSettings.Landscape = EditorConstant.横向打印.Equals(templet.paper.direction);
            printDocument.DocumentName = templet.info.name;
            printDocument.PrinterSettings.PrintFileName = templet.info.name;
            // pagecount is copied once here, so changing the template after this call does not
            // change how many pages print.
            int pageCount = templet.info.pagecount;
            int pageNum = 0;
            // 每次打印（预览后再打印）从第一页开始
            printDocument.BeginPrint += delegate { pageNum = 0; };
            // Runs once per printed page; the counter, page count and template are captured from
            // this call.
            printDocument.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                // 以英寸为单位
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                foreach (ExpressElement element in templet.view)
                {
                    // Elements whose pageNum is at or beyond pagecount are never drawn, and an
                    // element with an unknown cls is skipped.
                    if (element.pageNum == pageNum)
                    {
                        if (EditorConstant.线条渲染.Equals(element.cls))
                        {
                            // Converts with value × 10 / canvasdpi; at the default dpi of 96, a
                            // coordinate of 96 becomes 10.
                            float ax1 = SwitchPtToInchUnit(element.pageX1, templet.info.canvasdpi);
                            float ax2 = SwitchPtToInchUnit(element.pageX2, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY1, templet.info.canvasdpi);
                            float ay2 = SwitchPtToInchUnit(element.pageY2, templet.info.canvasdpi);
                            // Pen width is the stored weight divided by 10, so a weight of 5 draws
                            // a 0.5-wide line.
                            float weight = element.weight / 10;
                            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            Pen pen = new Pen(System.Drawing.ColorTranslator.FromHtml(element.color), weight);
                            e.Graphics.DrawLine(pen, ax1, ay1, ax2, ay2);
                            pen.Dispose();
                        }
                        else if (EditorConstant.矩形框渲染.Equals(element.cls))
                        {
                            float ax1 = SwitchPtToInchUnit(element.pageX, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY, templet.info.canvasdpi);
                            float width = SwitchPtToInchUnit(element.width, templet.info.canvasdpi);
                            float height = SwitchPtToInchUnit(element.height, templet.info.canvasdpi);
                            float weight = element.weight / 10;
                            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            Pen pen = new Pen(System.Drawing.ColorTranslator.FromHtml(element.color), weight);
                            // DrawRectangles takes the box's top-left corner, unlike the ellipse
                            // cases, which treat pageX and pageY as a centre.
                            e.Graphics.DrawRectangles(pen, new RectangleF[] {new RectangleF(ax1, ay1, width, height) });
                            pen.Dispose();
                        }
                        else if (EditorConstant.椭圆框渲染.Equals(element.cls))
                        {
                            float ax1 = SwitchPtToInchUnit(element.pageX, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY, templet.info.canvasdpi);
                            float width = SwitchPtToInchUnit(element.width, templet.info.canvasdpi);
                            float height = SwitchPtToInchUnit(element.height, templet.info.canvasdpi);
                            float weight = element.weight / 10;
                            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            Pen pen = new Pen(System.Drawing.ColorTranslator.FromHtml(element.color), weight);
                            // pageX and pageY are taken as the centre and width and height as
                            // radii: centre (10, 10) with radii (4, 2) gives the box (6, 8, 8, 4).
                            e.Graphics.DrawEllipse(pen, new RectangleF(ax1 - width, ay1 - height, width * 2, height * 2));
                            pen.Dispose();
                        }
                        else if (EditorConstant.椭圆渲染.Equals(element.cls))
                        {
                            float ax1 = SwitchPtToInchUnit(element.pageX, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY, templet.info.canvasdpi);
                            float width = SwitchPtToInchUnit(element.width, templet.info.canvasdpi);
                            float height = SwitchPtToInchUnit(element.height, templet.info.canvasdpi);
                            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            SolidBrush brush = new SolidBrush(System.Drawing.ColorTranslator.FromHtml(element.color));
                            e.Graphics.FillEllipse(brush, new RectangleF(ax1 - width, ay1 - height, width * 2, height * 2));
                            brush.Dispose();
                        }
                        else if (EditorConstant.文本渲染.Equals(element.cls))
                        {
                            float ax1 = SwitchPtToInchUnit(element.pageX, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY, templet.info.canvasdpi);
                            float size = SwitchPointUnit(element.size);
                            // DrawString treats the point as the top-left of the text, so pageY is
                            // shifted up by the converted size; a size of 160 converts to 12 and
                            // moves the y coordinate up by 12.
                            ay1 = ay1 - size;
                            FontStyle style = ConverFontStyle(element.bold, element.italic);
                            SolidBrush brush = new SolidBrush(System.Drawing.ColorTranslator.FromHtml(element.color));
                            Font font = new Font(element.font, size, style);        //字体属性和大小的创建
                            PointF point = new PointF(ax1, ay1);
                            e.Graphics.DrawString(element.code, font, brush, point);
                            brush.Dispose();
                            font.Dispose();
                        }
                        else if (EditorConstant.图片渲染.Equals(element.cls))
                        {
                            float ax1 = SwitchPtToInchUnit(element.pageX, templet.info.canvasdpi);
                            float ay1 = SwitchPtToInchUnit(element.pageY, templet.info.canvasdpi);
                            float width = SwitchPtToInchUnit(element.width, templet.info.canvasdpi);
                            float height = SwitchPtToInchUnit(element.height, templet.info.canvasdpi);
                            // The code field must hold base64 image data, optionally behind a data
                            // URL prefix; invalid base64 throws inside the page handler.
                            Image image = ConverBase64Image(element.code);
                            // Image is decoded for every page it appears on.
                            e.Graphics.DrawImage(image, ax1, ay1, width, height);
                            image.Dispose();
                        }
                    }
                }
                // 绘制授权标记
                if (!nomark)
                {
                    SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(EditorConstant.授权水印颜色));
                    Font font = new Font("simsun", 9);
                    PointF point = new PointF(0f, 0f);
                    e.Graphics.DrawString("Peach-Editor提供技术支持", font, brush, point);
                    brush.Dispose();
                    font.Dispose();
                }
                // 更新页码
                pageNum++;
                // With pagecount 3 the handler runs for counters 0, 1 and 2; any pagecount of 1 or
                // less still prints a single page, because PrintPage always runs once.
                e.HasMorePages = pageNum < pageCount;
            };
        }
        /// <summary>
        /// 预处理纸张大小
        /// </summary>
        /// <param name="printDocument"></param>
        /// <param name="paper"></param>
        private static void PretreatmentPaper(PrintDocument printDocument, PaperProperty paper)
        {
            // A known paper name is used only when the selected printer reports a size of that
            // kind; otherwise, and for unknown names, a custom size is built from the millimetre
            // width and height.
            EditorPaper editorPaper = EditorPaper.FindPaperType(paper.type);
            if (editorPaper != null)
            {
                // 已知纸张类型
                PaperSize rsize = FindPaperSize(printDocument, editorPaper.kind);
                if (rsize != null)
                {
                    printDocument.DefaultPageSettings.PaperSize = rsize;
                    return;
                }
            }
            // 未知纸张类型
            PaperSize size = new PaperSize("Custom Size", 0, 0);
            // PaperSize is in hundredths of an inch: 210 mm → 210 × 0.03937 × 100 ≈ 827.
            size.Width = SwitchMToInchUnit(paper.width);
            size.Height = SwitchMToInchUnit(paper.height);
            printDocument.DefaultPageSettings.PaperSize = size;
        }
        /// <summary>
        /// 寻找打印纸张
        /// </summary>
        /// <param name="printDocument"></param>
        /// <param name="kind"></param>
        /// <returns>PaperSize</returns>
        private static PaperSize FindPaperSize(PrintDocument printDocument, PaperKind kind)
        {
            // Returns the first of the printer's sizes with a matching kind, or null when none
            // matches.
            foreach (PaperSize psize in printDocument.PrinterSettings.PaperSizes)
            {
                if (psize.Kind == kind)
                {
                    return psize;
                }
            }
            return null;
        }
        /// <summary>
        /// 转FontStyle
        /// </summary>
        /// <param name="bold"></param>
        /// <param name="italic"></param>
        /// <returns>FontStyle</returns>
        private static FontStyle ConverFontStyle(bool bold, bool italic)
        {
            FontStyle style = FontStyle.Regular;
            // Bold adds 1 and italic adds 2, so each of the four combinations gets its own value
            // from 0 to 3.
            int type = 0;
            if (bold) { type++; }
            if (italic) { type += 2; }
            if (type == 1)
            {
                style = FontStyle.Bold;
            }
            else if (type == 2)
            {
                style = FontStyle.Italic;
            }
            else if (type == 3)
            {
                style = FontStyle.Bold | FontStyle.Italic;
            }
            return style;
        }
        /// <summary>
        /// base64位图片转图片
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        private static System.Drawing.Image ConverBase64Image(string base64)
        {
            // Strips a leading data URL header such as data:image/png;base64, so both bare base64
            // and data URLs decode; a string without it is left unchanged.
            Regex regex = new Regex("^[\\w/\\:.-]+;base64,");
            byte[] bytes = Convert.FromBase64String(regex.Replace(base64, string.Empty));
            MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length);
            ms.Write(bytes, 0, bytes.Length);
            // GDI+ needs the stream kept open for the image's lifetime, so it is not closed
            // here; disposing the image is enough.
            return Image.FromStream(ms, true);
        }
        /// <summary>
        /// 转为英寸单位
        /// 点/ dpi * 1 英寸 = 英寸单位
        /// </summary>
        /// <param name="value">点</param>
        /// <param name="dpi">画布dpi</param>
        private static float SwitchPtToInchUnit(float value, float dpi)
        {
            // Scales by 10 / dpi: value 48 at dpi 96 gives 5, and a dpi of 0 gives infinity or NaN
            // rather than throwing, since this is float arithmetic.
            return value * 10 / dpi;
        }
        /// <summary>
        /// 转为英寸单位
        /// 一点(1/10mm) = 0.75磅 = 0.125Pica = 0.03英寸 = 0.08厘米 = 0.75pt
        /// </summary>
        /// <param name="value">点</param>
        private static float SwitchPointUnit(float value)
        {
            // Divides by 10 and multiplies by 0.75: 160 gives 12, 120 gives 9.
            return value / 10 * 0.75f;
        }
        /// <summary>
        /// mm转英寸单位
        /// </summary>
        /// <param name="value">毫米</param>
        private static int SwitchMToInchUnit(float value)
        {
            // Multiplies by 0.03937 × 100 and rounds to the nearest integer: 297 gives 1169.
            return Convert.ToInt32(value * 0.03937f * 100);
        }
    }
}
