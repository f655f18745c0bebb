/*
 * Overrides the drawing methods of PrintTempletElement to draw on a System.Drawing Graphics. The
 * graphics property must be set before any Draw method is called; every method draws straight onto
 * it, creating and disposing its own pen, brush, font or image per call. Coordinates and sizes are
 * passed to GDI+ unchanged, in whatever page unit the graphics uses. Barcodes and QR codes are
 * rendered to images with ZXing and then scaled into the target box, and base64 images are decoded
 * the same way as in EditorToCanvas.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using ZXing.QrCode;
using ZXing.Common;
using ZXing.Rendering;
using ZXing;


namespace printer
{
    class PrintTempletElementCanvas: PrintTempletElement
    {
        /// <summary>
        /// Shared by all Draw calls; if it is left null, each Draw method throws
        /// NullReferenceException.
        /// </summary>
        internal Graphics graphics { get; set; }
        /// <summary>
        /// 绘制线
        /// </summary> 
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="ax2"></param>
        /// <param name="ay2"></param>
        /// <param name="color"></param>
        /// <param name="weight"></param>
        internal override void DrawLine(float ax1, float ay1, float ax2, float ay2, string color, int weight)
        {
            // Anti-aliasing is set on the shared graphics and stays on for later drawing,
            // including text and images drawn afterwards.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The int weight is used as the pen width in the graphics' current units with no
            // scaling, unlike EditorToCanvas, which divides weight by 10.
            Pen pen = new Pen(ColorTranslator.FromHtml(color), weight);
            graphics.DrawLine(pen, ax1, ay1, ax2 , ay2);
            pen.Dispose();
        }
        /// <summary>
        /// 绘制矩形
        /// </summary> 
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="color"></param>
        /// <param name="weight"></param>
        internal override void DrawRectangle(float ax1, float ay1, float width, float height, string color, int weight)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = new Pen(ColorTranslator.FromHtml(color), weight);
            graphics.DrawRectangle(pen, ax1, ay1, width, height);    //空心矩形
            pen.Dispose();
        }
        /// <summary>
        /// 绘制椭圆
        /// </summary> 
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="color"></param>
        /// <param name="weight"></param>
        internal override void DrawEllipse(float ax1, float ay1, float width, float height, string color, int weight)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = new Pen(ColorTranslator.FromHtml(color), weight);
            // The ellipse fills the box whose top-left is (ax1, ay1), so width and height are full
            // diameters, not the radii EditorToCanvas uses.
            graphics.DrawEllipse(pen, ax1, ay1, width, height);    //空心椭圆形
            pen.Dispose();
        }
        /// <summary>
        /// 绘制图片
        /// </summary> 
        /// <param name="code"></param>
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal override void DrawImage(string code, float ax1, float ay1, float width, float height)
        {
            // Decodes the base64 again on every call; a malformed string throws FormatException
            // before anything is drawn.
            Image image = ConverBase64Image(code);
            graphics.DrawImage(image, ax1, ay1, width, height);
            image.Dispose();
        }
        /// <summary>
        /// 绘制条形码
        /// </summary> 
        /// <param name="code"></param>
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal override void DrawBarcode(string code, float ax1, float ay1, float width, float height)
        {
            // The box size is rounded to whole pixels for ZXing, so 120.6 × 40.2 gives 121 × 40,
            // and the resulting bitmap is then stretched back to the exact float box.
            Image image = ConverbarcodeImage(code, Convert.ToInt32(width), Convert.ToInt32(height));
            graphics.DrawImage(image, ax1, ay1, width, height);
            image.Dispose();
        }
        /// <summary>
        /// 绘制二维码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal override void DrawQrcode(string code, float ax1, float ay1, float width, float height)
        {
            // Same rounding as the barcode: the float box is rounded for ZXing, then the bitmap is
            // drawn scaled into it.
            Image image = ConverQrcodeImage(code, Convert.ToInt32(width), Convert.ToInt32(height));
            graphics.DrawImage(image, ax1, ay1, width, height);
            image.Dispose();
        }
        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="font"></param>
        /// <param name="size"></param>
        /// <param name="bold"></param>
        /// <param name="italic"></param>
        /// <param name="color"></param>
        /// <param name="align"></param>
        /// <param name="vertical"></param>
        internal override void DrawString(string text, float ax1, float ay1, float width, float height, string font, float size, bool bold, bool italic,
            string color, string align, string vertical)
        {
            SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(color));
            RectangleF rectangleF = new RectangleF(ax1, ay1, width, height);
            FontStyle style = ConverFontStyle(bold, italic);
            Font font1 = new Font(font, size, style);        //字体属性和大小的创建
            StringFormat format = ConverStringFormat(align, vertical);
            // LineLimit lays out only whole lines that fit in the box, so a line that would be cut
            // at the bottom is dropped instead of clipped.
            format.FormatFlags = StringFormatFlags.LineLimit;

            // Text wider than the box wraps onto further lines inside it, since the StringFormat
            // has no NoWrap flag.
            graphics.DrawString(text, font1, brush, rectangleF, format);
            brush.Dispose();
            font1.Dispose();
            format.Dispose();
        }
        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="text"></param>
        /// <param name="ax1"></param>
        /// <param name="ay1"></param>
        /// <param name="font"></param>
        /// <param name="size"></param>
        /// <param name="color"></param>
        internal override void DrawString(string text, float ax1, float ay1, string font, float size, string color)
        {
            SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml(color));
            // This overload has no box or alignment: the font is regular style and the text starts
            // at (ax1, ay1) as its top-left corner, extending as far as the text needs.
            Font font1 = new Font(font, size);        //字体属性和大小的创建
            graphics.DrawString(text, font1, brush, ax1, ay1);
            brush.Dispose();
            font1.Dispose();
        }
        /// <summary>
        /// 转FontStyle
        /// </summary>
        /// <param name="bold"></param>
        /// <param name="italic"></param>
        /// <returns></returns>
        private FontStyle ConverFontStyle(bool bold, bool italic)
        {
            FontStyle style = FontStyle.Regular;
            // Bold adds 1 and italic adds 2, giving 0 for regular, 1 for bold, 2 for italic and 3
            // for both.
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
        /// 转StringFormat
        /// </summary>
        /// <param name="align"></param>
        /// <param name="vertical"></param>
        /// <returns></returns>
        private StringFormat ConverStringFormat(string align, string vertical)
        {
            // A new StringFormat is returned each call; the caller owns and disposes it.
            StringFormat format = new StringFormat();
            // Horizontal: center gives Center, right gives Far, and null or any other value,
            // including left, gives Near.
            if (align != null)
            {
                if (PrintConstant.水平居中.Equals(align))
                {
                    format.Alignment = StringAlignment.Center;
                }
                else if (PrintConstant.水平靠右.Equals(align))
                {
                    format.Alignment = StringAlignment.Far;
                }
                else
                {
                    format.Alignment = StringAlignment.Near;
                }
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }
            // Vertical defaults differently: top gives Near, bottom gives Far, and null or any
            // other value, including middle, centres the text.
            if (vertical != null)
            {
                if (PrintConstant.垂直靠上.Equals(vertical))
                {
                    format.LineAlignment = StringAlignment.Near;
                }
                else if (PrintConstant.垂直靠下.Equals(vertical))
                {
                    format.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    format.LineAlignment = StringAlignment.Center;
                }
            }
            else
            {
                format.LineAlignment = StringAlignment.Center;
            }
            return format;
        }
        /// <summary>
        /// base64位图片转图片
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        private Image ConverBase64Image(string base64)
        {
            // Removes a leading header such as data:image/png;base64, so the same method accepts
            // bare base64 or a data URL.
            Regex regex = new Regex("^[\\w/\\:.-]+;base64,");
            byte[] bytes = Convert.FromBase64String(regex.Replace(base64, string.Empty));
            // 图片在整个生命周期内都要读取这个流，所以不关闭它，释放图片即可
            MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length);
            ms.Write(bytes, 0, bytes.Length);
            // The second argument turns on embedded colour management for the decoded image.
            return System.Drawing.Image.FromStream(ms, true);
        }
        /// <summary>
        /// 通过文本反向转为条形码图片
        /// </summary>
        /// <param name="code"></param>
        /// <returns>Image</returns>
        private Image ConverbarcodeImage(string code, int width, int height)
        {
                BarcodeWriter barcodeWriter = new BarcodeWriter();
                // CODE_128 encodes the text as a linear barcode; Margin 0 asks ZXing for no blank
                // border around the bars.
                barcodeWriter.Format = BarcodeFormat.CODE_128;
                EncodingOptions encodingOptions = new EncodingOptions
                {
                    Width = width,
                    Height = height,
                    Margin = 0, //设置空白边框
                };
                barcodeWriter.Options = encodingOptions;
                // Write returns a new bitmap each call; the caller disposes it after drawing.
                return barcodeWriter.Write(code);
        }
        /// <summary>
        /// 通过文本反向转为二维码图片
        /// </summary>
        /// <param name="code"></param>
        /// <returns>Image</returns>
        private Image ConverQrcodeImage(string code, int width, int height)
        {
            BarcodeWriter barcodeWriter = new BarcodeWriter();
            barcodeWriter.Format = BarcodeFormat.QR_CODE;
            // UTF-8 lets non-ASCII text be encoded, and DisableECI leaves out the ECI marker that
            // would name that character set inside the symbol; Margin 1 keeps a one-module blank
            // border.
            QrCodeEncodingOptions encodingOptions = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8", 
                Width = width,
                Height = height,
                Margin = 1, //设空白边框
            };
            barcodeWriter.Options = encodingOptions;
            return barcodeWriter.Write(code);
        }
    }
}
