/*
 * Draws template elements onto a PdfSharp XGraphics surface by overriding the drawing hooks of
 * PrintTempletElement. The graphics property must be set before any Draw call. Shapes and text
 * take an HTML color string, converted through System.Drawing to an XColor. Text goes through
 * font-style and alignment mapping. Images come from data-URI or bare base64 strings. Barcodes and
 * QR codes are rendered by ZXing into bitmaps and read back as XImage.
 */
using PdfSharp.Drawing;
using System; 
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions; 

namespace printer
{
    class PrintTempletElementPdfSharp : PrintTempletElement
    {
        /// <summary>
        /// The surface every override draws on. It is null until the caller assigns it.
        /// </summary>
        internal XGraphics graphics { get; set; }
        internal override void DrawEllipse(float ax1, float ay1, float width, float height, string color, int weight)
        {
            // Each shape call sets anti-aliasing on the shared surface, and the setting stays in
            // effect for later drawing.
            graphics.SmoothingMode = XSmoothingMode.AntiAlias;
            // ColorTranslator.FromHtml accepts forms such as "#FF0000" or named colors. "#FF0000"
            // gives ARGB 0xFFFF0000, opaque red. An unrecognized string throws. weight becomes the
            // pen width in drawing units.
            XPen p = new XPen(XColor.FromArgb(System.Drawing.ColorTranslator.FromHtml(color).ToArgb()), weight);
            // The ellipse is inscribed in the box whose top-left corner is (ax1, ay1).
            graphics.DrawEllipse(p, ax1, ay1, width, height);
        }
        internal override void DrawRectangle(float ax1, float ay1, float width, float height, string color, int weight)
        {
            graphics.SmoothingMode = XSmoothingMode.AntiAlias;
            XPen p = new XPen(XColor.FromArgb(System.Drawing.ColorTranslator.FromHtml(color).ToArgb()), weight);
            graphics.DrawRectangle(p, ax1, ay1, width, height);
        }
        internal override void DrawLine(float ax1, float ay1, float ax2, float ay2, string color, int weight)
        {
            graphics.SmoothingMode = XSmoothingMode.AntiAlias;
            XPen p = new XPen(XColor.FromArgb(System.Drawing.ColorTranslator.FromHtml(color).ToArgb()), weight);
            graphics.DrawLine(p, ax1, ay1, ax2, ay2);
        }
        internal override void DrawImage(string code, float ax1, float ay1, float width, float height)
        {
            XImage image = ConverBase64Image(code);
            graphics.DrawImage(image, ax1, ay1, width, height);

        }
        internal override void DrawBarcode(string code, float ax1, float ay1, float width, float height)
        {
            // ZXing needs integer pixel sizes, so the box is rounded with banker's rounding, where
            // 40.5 becomes 40. The bitmap is then stretched to the exact float box.
            XImage image = ConverbarcodeImage(code, Convert.ToInt32(width), Convert.ToInt32(height));
            graphics.DrawImage(image, ax1, ay1, width, height);
        }

        internal override void DrawQrcode(string code, float ax1, float ay1, float width, float height)
        {
            XImage image = ConverQrcodeImage(code, Convert.ToInt32(width), Convert.ToInt32(height));
            graphics.DrawImage(image, ax1, ay1, width, height);
        }
        /// <summary>
        /// Aligned overload: the text is laid out inside the rectangle, with the alignment and
        /// vertical strings mapped by ConverStringFormat.
        /// </summary>
        internal override void DrawString(string text, float ax1, float ay1, float width, float height, string font,float size, bool bold, bool italic,string color, string align, string vertical)
        {
            XSolidBrush brush = new XSolidBrush(XColor.FromArgb(System.Drawing.ColorTranslator.FromHtml(color).ToArgb()));
            XRect xrect = new XRect(ax1, ay1, width, height);
            // The family name is resolved through the registered font resolver, so unknown names
            // fall back to SimHei.
            var xfont = new XFont(font, size, ConverXFontStyle(bold, italic)); 
            XStringFormat xstringFormat = ConverStringFormat(align, vertical);
            graphics.DrawString(text, xfont, brush, xrect, xstringFormat); 
        }
         
        internal override void DrawString(string text, float ax1, float ay1, string font , float size, string color)
        {
            XSolidBrush brush = new XSolidBrush(XColor.FromArgb(System.Drawing.ColorTranslator.FromHtml(color).ToArgb()));
            var xfont = new XFont(font, size);
            // This overload ignores alignment and places the text at a point shifted 10 units
            // right and down from (ax1, ay1).
            graphics.DrawString(text, xfont, brush, ax1 + 10, ay1 + 10);
        }

        /// <summary>
        /// Encodes the flags as bold = 1 and italic = 2. For example, bold plus italic gives 3,
        /// which maps to BoldItalic, and 0 stays Regular.
        /// </summary>
        private XFontStyleEx ConverXFontStyle(bool bold, bool italic)
        {
            XFontStyleEx xfontStyle = XFontStyleEx.Regular;
            int i = 0;
            if (bold)
            {
                i = i + 1;
            }
            if (italic)
            {
                i = i + 2;
            }
            if (i == 1)
            {
                xfontStyle = XFontStyleEx.Bold;
            }
            else if (i == 2)
            {
                xfontStyle = XFontStyleEx.Italic;
            }
            else if (i == 3)
            {
                xfontStyle = XFontStyleEx.BoldItalic;
            }
            return xfontStyle;

        }
        /// <summary>
        /// Maps the horizontal and vertical strings onto the nine XStringFormats. An unknown
        /// vertical value picks the centered row, and an unknown horizontal value gives CenterLeft
        /// whatever the vertical value is.
        /// </summary>
        private XStringFormat ConverStringFormat(string align,string vertical)
        {
            if (PrintConstant.水平靠左.Equals(align))
            {
                if (PrintConstant.垂直靠上.Equals(vertical))
                {
                    return XStringFormats.TopLeft;
                }
                else if (PrintConstant.垂直靠下.Equals(vertical))
                {
                    return XStringFormats.BottomLeft;
                }
                else
                {
                    return XStringFormats.CenterLeft;
                }
            }
            else if (PrintConstant.水平居中.Equals(align))
            {
                if (PrintConstant.垂直靠上.Equals(vertical))
                {
                    return XStringFormats.TopCenter;
                }
                else if (PrintConstant.垂直靠下.Equals(vertical))
                {
                    return XStringFormats.BottomCenter;
                }
                else
                {
                    return XStringFormats.Center;
                }
            }
            else if (PrintConstant.水平靠右.Equals(align))
            {
                if (PrintConstant.垂直靠上.Equals(vertical))
                {
                    return XStringFormats.TopRight;
                }
                else if (PrintConstant.垂直靠下.Equals(vertical))
                {
                    return XStringFormats.BottomRight;
                }
                else
                {
                    return XStringFormats.CenterRight;
                }
            }
            return XStringFormats.CenterLeft;
        }


        private XImage ConverBase64Image(string base64)
        {
            //除掉字符串消息头
            Regex r = new Regex(@"^[\w/\:.-]+;base64,");
            // The pattern is anchored at the start and strips a prefix such as
            // "data:image/png;base64,". A bare base64 string passes through unchanged.
            string code = r.Replace(base64, string.Empty);

            // Throws FormatException if what remains is not valid base64.
            byte[] bytes = Convert.FromBase64String(code);
            using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length))
            {
                // The stream already wraps these bytes, so the write rewrites them in place and
                // leaves the position at the end.
                ms.Write(bytes, 0, bytes.Length);
                // XImage 从流的当前位置读取
                ms.Position = 0;
                return XImage.FromStream(ms);
            }
        }

        private XImage ConverbarcodeImage(string code,int width,int height)
        {
            // CODE_128 with Margin 0 makes the bars fill the whole requested width, with no quiet
            // zone.
            ZXing.BarcodeWriter barcodeWriter = new ZXing.BarcodeWriter();
            barcodeWriter.Format = ZXing.BarcodeFormat.CODE_128;
            ZXing.Common.EncodingOptions options = new ZXing.Common.EncodingOptions
            {
                Width = width,
                Height = height,
                Margin = 0
            };
            barcodeWriter.Options = options;
            Bitmap bp = barcodeWriter.Write(code);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The bitmap is serialized as BMP into memory and disposed, so the XImage is built
            // only from the stream.
            bp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            bp.Dispose();
            return XImage.FromStream(ms);
        }


        private XImage ConverQrcodeImage(string code, int width,int height)
        {
            ZXing.BarcodeWriter barcodeWriter = new ZXing.BarcodeWriter();
            barcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
            // With ECI disabled and a UTF-8 character set, non-ASCII text such as Chinese is
            // encoded as plain UTF-8 bytes with no ECI header. Margin 1 keeps a one-module border.
            ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 1
            };
            barcodeWriter.Options = options;
            Bitmap bp = barcodeWriter.Write(code);
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            bp.Dispose();
            return XImage.FromStream(ms); 
        }
    }

   
}
