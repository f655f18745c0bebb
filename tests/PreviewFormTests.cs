/*
 * Renders documents through the preview controller and checks page counts, per-page list rows,
 * editor paper size, repeatable renders and whether the watermark follows the nomark flag.
 */
using System.Drawing;
using Xunit;

namespace printer.Tests
{
    public class PreviewFormTests
    {
        [Fact]
        public void PreviewShowsTheFilledPages()
        {
            PreviewForm form = new PreviewForm();
            form.Preview(TestData.Request("print", TestData.Templet, TestData.Datasource), new Authority());

            // Five rows at three per page: ceil(5 / 3) = 2 pages.
            Assert.Equal(2, TestData.PreviewPages(form.Document).Length);
        }

        [Fact]
        public void ListPreviewShowsEveryRecord()
        {
            PreviewForm form = new PreviewForm();
            form.ListPreview(TestData.Request("print", TestData.Templet, TestData.DatasourceArray), new Authority());

            // 1 page for the one-row record plus ceil(4 / 3) = 2 for the four-row record.
            Assert.Equal(3, TestData.PreviewPages(form.Document).Length);
        }

        [Fact]
        public void ListPagesShowEachRecordsOwnRows()
        {
            PrintTemplet templet = PrintJson.converTempletJson(TestData.Templet);
            System.Drawing.Printing.PrintDocument document = new System.Drawing.Printing.PrintDocument();
            PrintToCanvas.ListPrintDocumentContent(document, templet, PrintJson.converDatasourceJsonArray(TestData.DatasourceArray), false);
            System.Collections.Generic.List<int> rows = new System.Collections.Generic.List<int>();
            // Added after the canvas setup, it runs per page and reads the list's rows as they
            // stand then.
            document.PrintPage += delegate { rows.Add(templet.children[3].rows.Length); };

            TestData.PreviewPages(document);

            // The second record's four rows appear on both of its pages, so rows are swapped per
            // record, not per page.
            Assert.Equal(new[] { 1, 4, 4 }, rows);
        }

        [Fact]
        public void EditorDocumentPreviewsItsPages()
        {
            PreviewForm form = new PreviewForm();
            form.Preview(TestData.Request("editor", TestData.Editor, null), new Authority());

            Assert.Equal(2, TestData.PreviewPages(form.Document).Length);
            // 自定义纸张100x80mm，以百分之一英寸计
            Assert.Equal(394, form.Document.DefaultPageSettings.PaperSize.Width);
            // 80 mm / 25.4 x 100 = 314.96, rounded to 315; the width gives 393.7, rounded to 394.
            Assert.Equal(315, form.Document.DefaultPageSettings.PaperSize.Height);
        }

        [Fact]
        public void PrintingAgainAfterPreviewRepeatsThePages()
        {
            PreviewForm print = new PreviewForm();
            print.Preview(TestData.Request("print", TestData.Templet, TestData.Datasource), new Authority());
            PreviewForm list = new PreviewForm();
            list.ListPreview(TestData.Request("print", TestData.Templet, TestData.DatasourceArray), new Authority());
            PreviewForm editor = new PreviewForm();
            editor.Preview(TestData.Request("editor", TestData.Editor, null), new Authority());

            foreach (PreviewForm form in new[] { print, list, editor })
            {
                int pages = TestData.PreviewPages(form.Document).Length;
                // A second render must match the first, which fails if page counters from the
                // first run carry over.
                Assert.Equal(pages, TestData.PreviewPages(form.Document).Length);
            }
        }

        [Fact]
        public void WatermarkOnlyWithoutLicence()
        {
            Assert.True(HasInkAtOrigin(TestData.Templet, false));
            Assert.False(HasInkAtOrigin(TestData.Templet, true));
            // 没有元素的模版也有水印
            Assert.True(HasInkAtOrigin(@"{""width"":100,""height"":80,""children"":[]}", false));
        }

        /// <summary>
        /// Renders page one with the given flag and reports whether any pixel in the top-left strip
        /// is darker than the threshold.
        /// </summary>
        private static bool HasInkAtOrigin(string templet, bool nomark)
        {
            System.Drawing.Printing.PrintDocument document = new System.Drawing.Printing.PrintDocument();
            PrintToCanvas.PrintDocumentContent(document, PrintJson.converTempletJson(templet), PrintJson.converDatasourceJson(TestData.Datasource), nomark);
            Bitmap page = new Bitmap(TestData.PreviewPages(document)[0].Image);
            // The strip is about 25 x 4 mm of the 100 x 80 mm page, clear of every template
            // element, so ink there comes from the watermark.
            for (int x = 0; x < page.Width / 4; x++)
            {
                for (int y = 0; y < page.Height / 20; y++)
                {
                    // Lightness below 0.9 of 1 counts as ink.
                    if (page.GetPixel(x, y).GetBrightness() < 0.9f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
