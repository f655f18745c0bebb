/*
 * Shared fixtures: the print template and datasources in the service's JSON shape, an editor
 * document and a PNG image as constants, and helpers that find a free port, POST forms to the
 * local service, build PrintRequest objects, pull PDF text with pdftotext and render a
 * PrintDocument to preview pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

// 打印服务是静态的，测试逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace printer.Tests
{
    /// <summary>
    /// 测试用的模版、数据和请求
    /// </summary>
    static class TestData
    {
        // 100x80mm，列表每页3行，5行数据分2页
        internal const string Templet = @"{""width"":100,""height"":80,""name"":""t"",""children"":[
            {""cls"":""text"",""type"":""0"",""text"":""你好 {name} {pagenum}/{pagecount}"",""ax1"":30,""ay1"":5,""ax2"":90,""ay2"":12},
            {""cls"":""barcode"",""type"":""1"",""code"":""no"",""ax1"":5,""ay1"":14,""ax2"":50,""ay2"":24},
            {""cls"":""qrcode"",""type"":""0"",""code"":""hello"",""ax1"":60,""ay1"":14,""ax2"":80,""ay2"":34},
            {""cls"":""list"",""rowdata"":""items"",""ax1"":5,""ay1"":36,""ax2"":95,""ay2"":76,""titleHeight"":8,""rowHeight"":8,""footer"":true,""footerHeight"":8,
             ""cols"":[{""field"":""n"",""title"":""名称"",""width"":40,""footerText"":""{pcount}""},{""field"":""q"",""title"":""数量"",""width"":50,""footerText"":""{psum(q)}/{asum(q)#0.00}""}]},
            {""cls"":""text"",""type"":""2"",""text"":""below"",""ax1"":5,""ay1"":77,""ax2"":90,""ay2"":79}]}";

        /// <summary>
        /// pagenum 99 must lose to the system page number, and item c's q of "x" must drop out of
        /// sums.
        /// </summary>
        internal const string Datasource = @"{""name"":""张三"",""no"":""A12345"",""pagenum"":""99"",""items"":[{""n"":""a"",""q"":1},{""n"":""b"",""q"":2},{""n"":""c"",""q"":""x""},{""n"":""d"",""q"":4},{""n"":""e"",""q"":5}]}";

        // 两条记录：1行一页，4行两页
        internal const string DatasourceArray = @"[{""name"":""甲"",""no"":""A1"",""items"":[{""n"":""a"",""q"":1}]},
            {""name"":""乙"",""no"":""B2"",""items"":[{""n"":""b"",""q"":2},{""n"":""c"",""q"":3},{""n"":""d"",""q"":4},{""n"":""e"",""q"":5}]}]";

        // base64 gzip 的编辑器文档，自定义纸张100x80mm，两页
        internal const string Editor = "H4sIAAAAAAACA32QwUrEMBCGX2UZrx6SIov6EJ5XxENIJ9tgm4Qm3aql4Kt436vgAwniWziT3boGxFu+P/nzTTJBUAF7uF5NkJ4C0gL0EJPv4HwFo61TQ5EUgqhBu20S4aWYCa0zPvec6nIPa+5o5XYq1sFSdLWmIKgtaj84blZc3FkcaX03gW4jFxM+JjievBk6isSRNtwRC90SXWTSvs7Kz/3+4/3l6/WN69E+cyjXPN7P5TH1/gF71P8oZKE40PJ20hePlwceT5znaT1/IpwZQ/sCfk/QWoelWy5uWcpL3FQnfd6u/tBXpZ7lxsB8P38DgDJePNoBAAA=";

        // 2x2 的 PNG 图片
        internal const string Png = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAD0lEQVR4nGNgYPgPRmAKABf2A/1+6zfzAAAAAElFTkSuQmCC";

        internal static int FreePort()
        {
            // Port 0 makes the OS pick a free loopback port; the listener is stopped before
            // returning so the caller can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// 向本机打印服务 POST 表单
        /// </summary>
        internal static HttpResponseMessage Post(int port, string path, bool origin, params string[] fields)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            // fields alternate name and value; i + 1 < Length drops a trailing name without a
            // value, and no fields give an empty form.
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            // A 30 s timeout makes a hanging endpoint fail the test instead of blocking it.
            HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, $"http://127.0.0.1:{port}{path}");
            request.Content = new FormUrlEncodedContent(form);
            if (origin)
            {
                // The value is fixed; the caller only chooses whether the header is sent.
                request.Headers.Add("Origin", "http://localhost");
            }
            // .Result blocks for the reply; a refused connection surfaces as AggregateException,
            // which TrayMenuTests.Answers catches.
            return client.SendAsync(request).Result;
        }

        internal static PrintRequest Request(string type, string template, string datasource, string license = null)
        {
            return new PrintRequest { origin = "localhost", type = type, template = template, datasource = datasource, license = license };
        }

        /// <summary>
        /// pdftotext 取出的 PDF 文字，每页以换页符结束
        /// </summary>
        internal static string PdfText(byte[] pdf)
        {
            string file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(file, pdf);
            // "-" as the output file sends the text to standard output.
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", $"{file} -") { RedirectStandardOutput = true, UseShellExecute = false });
            // Reading stdout to the end before WaitForExit keeps a full pipe buffer from
            // deadlocking the child.
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            System.IO.File.Delete(file);
            return text;
        }

        /// <summary>
        /// 用预览控制器生成打印文档的页面
        /// </summary>
        internal static PreviewPageInfo[] PreviewPages(PrintDocument document)
        {
            // The preview controller draws each page to an image instead of a printer; Print runs
            // the whole job and GetPreviewPageInfo returns one entry per page.
            PreviewPrintController controller = new PreviewPrintController();
            // The document keeps this controller afterwards, so later Print calls on it also only
            // preview.
            document.PrintController = controller;
            document.Print();
            return controller.GetPreviewPageInfo();
        }
    }
}
