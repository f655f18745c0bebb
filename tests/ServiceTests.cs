/*
 * Tests the HTTP print service end to end; each test instance starts the listener on a fresh
 * loopback port and Dispose stops it. It covers the PDF endpoint's pages, size, text and
 * watermark, replies to bad requests, the licence refusal of the print dialog, and real print
 * jobs, counted from the PDF a PDF printer writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace printer.Tests
{
    /// <summary>
    /// 通过运行中的打印服务测试各接口
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own port.
        /// </summary>
        private readonly int port = TestData.FreePort();

        public ServiceTests()
        {
            PrintService.RestartListener(port);
        }

        public void Dispose()
        {
            PrintService.StopListener();
        }

        [Fact]
        public void PrintPdfAnswersThePdfOfTheInput()
        {
            // true sends the Origin header, without which the service answers 404.
            var response = TestData.Post(port, "/printPDF", true, "template", TestData.Templet, "datasource", TestData.Datasource);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
            PdfDocument pdf = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Import);
            Assert.Equal(2, pdf.PageCount);
            // xUnit's precision 1 compares after rounding to one decimal place.
            Assert.Equal(100, pdf.Pages[0].Width.Millimeter, 1);
            Assert.Equal(80, pdf.Pages[0].Height.Millimeter, 1);
            // 每页有自己的页码
            string[] pages = TestData.PdfText(bytes).Split('\f');
            Assert.Contains("你好 张三 1/2", pages[0]);
            Assert.Contains("你好 张三 2/2", pages[1]);

            // 没有元素的模版也有水印；图片元素能导出
            foreach (string children in new[] { "", $"{{\"cls\":\"image\",\"code\":\"{TestData.Png}\",\"ax1\":5,\"ay1\":5,\"ax2\":10,\"ay2\":10}}" })
            {
                // Doubled braces in the interpolated string are literal JSON braces.
                response = TestData.Post(port, "/printPDF", true, "template", $"{{\"width\":100,\"height\":80,\"children\":[{children}]}}");
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("peach-printer", TestData.PdfText(response.Content.ReadAsByteArrayAsync().Result));
            }
        }

        [Fact]
        public void FailedRequestsAnswerInsteadOfHanging()
        {
            // 模版不是 JSON、没有 Origin 头：404；未知路径：空回答
            Assert.Equal(HttpStatusCode.NotFound, TestData.Post(port, "/printPDF", true, "template", "{bad").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, TestData.Post(port, "/printPDF", false, "template", TestData.Templet).StatusCode);
            // An unknown path and a /print with no fields both still get 200.
            Assert.Equal(HttpStatusCode.OK, TestData.Post(port, "/unknown", true, "template", TestData.Templet).StatusCode);
            Assert.Equal(HttpStatusCode.OK, TestData.Post(port, "/print", true).StatusCode);
        }

        [Fact]
        public void PrintDialogRefusedWithoutLicence()
        {
            string answer = TestData.Post(port, "/printDialog", true, "template", TestData.Templet).Content.ReadAsStringAsync().Result;

            // Code 0 with 无授权 is the refusal, since the request carries no licence.
            Assert.Equal(0, (int)Newtonsoft.Json.Linq.JObject.Parse(answer)["code"]);
            Assert.Equal("无授权", (string)Newtonsoft.Json.Linq.JObject.Parse(answer)["msg"]);
        }

        [Fact]
        public void PrintSendsTheJobToThePrinter()
        {
            // Two pages each: five list rows for the template, and the editor document's own two
            // pages.
            Assert.Equal(2, PrintedPages("/print", TestData.Datasource, "print", TestData.Templet));
            Assert.Equal(2, PrintedPages("/print", null, "editor", TestData.Editor));
        }

        [Fact]
        public void ListPrintPrintsEveryRecordInOneJob()
        {
            // Both records go in one job, so one PDF holds all three pages.
            Assert.Equal(3, PrintedPages("/listprint", TestData.DatasourceArray, "print", TestData.Templet));
        }

        /// <summary>
        /// 打印后等待 cups-pdf 在 ~/PDF 下生成的文件，返回页数
        /// </summary>
        private int PrintedPages(string path, string datasource, string type, string template)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Creating the folder first keeps GetFiles from throwing when it does not exist yet.
            Directory.CreateDirectory(dir);
            // Files already there are noted so only this job's file counts.
            string[] before = Directory.GetFiles(dir);

            string answer = TestData.Post(port, path, true, "type", type, "template", template, "datasource", datasource ?? "").Content.ReadAsStringAsync().Result;
            Assert.Contains("\"code\":1", answer);

            // Up to 120 polls 500 ms apart, about a minute.
            for (int i = 0; i < 120; i++)
            {
                string printed = Directory.GetFiles(dir).Except(before).FirstOrDefault();
                if (printed != null)
                {
                    // The file may show up before it is fully written, so the test waits a second
                    // before opening it.
                    Thread.Sleep(1000);
                    return PdfReader.Open(printed, PdfDocumentOpenMode.Import).PageCount;
                }
                Thread.Sleep(500);
            }
            throw new TimeoutException("打印机没有收到任务");
        }
    }
}
