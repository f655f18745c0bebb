/*
 * Checks the template rules without rendering: paging for normal and fit paper, placeholder and
 * sum replacement, number parsing, conversion errors, the PDF font resolver and licence refusal.
 * children[3] of TestData.Templet is the list and children[4] the text below it.
 */
using System.Collections.Generic;
using Xunit;

namespace printer.Tests
{
    /// <summary>
    /// 分页、占位符、汇总和授权规则
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void NormalPaperPagesTheListByRowsThatFit()
        {
            PrintTemplet templet = PrintJson.converTempletJson(TestData.Templet);

            // The list is 76 - 36 = 40 mm; less the 8 mm title and 8 mm footer, 24 mm holds three
            // 8 mm rows: five rows, two pages.
            Assert.Equal(2, PrintTempletDocument.PretreatmentPageElement(templet, PrintJson.converDatasourceJson(TestData.Datasource)));
            Assert.Equal(3, templet.children[3].pageRowCount);

            // 一行都放不下时不分页
            templet.children[3].rowHeight = 30;
            // A 30 mm row exceeds the 24 mm body, and the count falls to 1.
            Assert.Equal(1, PrintTempletDocument.PretreatmentPageElement(templet, PrintJson.converDatasourceJson(TestData.Datasource)));
        }

        [Fact]
        public void FitPaperGrowsToHoldEveryRow()
        {
            // The root's is the only "width":100, in the template, so fit paper is set on the
            // page.
            PrintTemplet templet = PrintJson.converTempletJson(TestData.Templet.Replace("\"width\":100,", "\"width\":100,\"paperType\":\"fit\","));

            Assert.Equal(1, PrintTempletDocument.PretreatmentPageElement(templet, PrintJson.converDatasourceJson(TestData.Datasource)));
            // 5行x8mm=40，原有24，增加16
            Assert.Equal(96, templet.height);
            Assert.Equal(5, templet.children[3].pageRowCount);
            // The list bottom moves from 76 to 92 and the text below from 77 to 93, while the list
            // top stays at 36.
            Assert.Equal(92, templet.children[3].ay2);
            Assert.Equal(93, templet.children[4].ay1);
            Assert.Equal(36, templet.children[3].ay1);
        }

        [Fact]
        public void PlaceholdersAndSummariesAreReplaced()
        {
            PrintTemplet templet = PrintJson.converTempletJson(TestData.Templet);
            Dictionary<string, string> datasource = PrintJson.converDatasourceJson(TestData.Datasource);
            PrintTempletDocument.PretreatmentPageElement(templet, datasource);

            // The 2 and 1 act as page count and page number, per the 1/2 expected below.
            Dictionary<string, string> args = PrintTempletDocument.PretreatmentArgsElement(templet, datasource, 2, 1);

            // 系统变量优先，数据里的 pagenum 不覆盖
            Assert.Equal("你好 张三 1/2 {unknown}", PrintTempletDocument.ReplaceArgs("你好 {name} {pagenum}/{pagecount} {unknown}", args));
            // 非数字的单元格不计入合计
            Assert.Equal(12m, templet.children[3].summary["asum(q)"]);
            // Text after # is a number format, giving 12.00; a sum over the absent column x prints
            // 0.
            Assert.Equal("12.00 0", PrintTempletDocument.ReplaceArgs("{asum(q)#0.00} {asum(x)}", templet.children[3].summary));
        }

        [Fact]
        public void TempletNumbersAndBadElements()
        {
            // 小数点为逗号的系统上，字符串和数字的小数都按 JSON 的写法读
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // finally restores the previous culture even when an assertion fails.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                PrintTemplet templet = PrintJson.converTempletJson(@"{""children"":[{""cls"":""text"",""ax1"":""10.5"",""ax2"":20.5}]}");
                Assert.Equal(10.5f, templet.children[0].ax1);
                Assert.Equal(20.5f, templet.children[0].ax2);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            // 转换失败的元素报错，而不是得到空白模版
            Assert.Throws<PrintException>(() => PrintJson.converTempletJson(TestData.Templet.Replace(@"""rowdata"":""items"",", @"""rowdata"":""items"",""rows"":[{""n"":{""x"":1}}],")));
        }

        [Fact]
        public void BoldArialUsesItsOwnFontFile()
        {
            WinFont.loadWindowFonts();
            PrintFontPdfsharpResolver resolver = new PrintFontPdfsharpResolver();

            // Bold Arial must resolve to the exact bytes of arialbd.TTF, so the test needs that
            // Windows font file.
            Assert.Equal(System.IO.File.ReadAllBytes("c:/windows/Fonts/arialbd.TTF"), resolver.GetFont(resolver.ResolveTypeface("arial", true, false).FaceName));
        }

        [Fact]
        public void LicenceCheckRefusesMissingAndGarbageLicences()
        {
            Authority none = PrintAuthorizeTool.CheckLicense(TestData.Request("print", TestData.Templet, null));
            Assert.False(none.effective);
            Assert.Equal("无授权", none.desc);

            // Each bad licence must be refused with some reason, not an exception.
            foreach (string garbage in new[] { "not base64!", "Z2FyYmFnZQ==", "AAAAAAAAAAAAAAAAAAAAAA==" })
            {
                Authority authority = PrintAuthorizeTool.CheckLicense(TestData.Request("print", TestData.Templet, null, garbage));
                Assert.False(authority.effective);
                Assert.NotEmpty(authority.desc);
            }
        }
    }
}
