/*
 * Turns a PrintRequest into the content of one PrintDocument, which is also this dialog's preview
 * document, then previews or prints it. The watermark flag passed down is authority.effective, or
 * true from PrintDialog.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

namespace printer
{
    /// <summary>
    /// 打印预览窗口：按请求生成打印文档，预览、打印或弹出打印设置
    /// </summary>
    public partial class PreviewForm : PrintPreviewDialog
    {
        internal PrintDocument printDocument = new PrintDocument();

        public PreviewForm()
        {
            InitializeComponent();
            this.Document = printDocument;
        }

        internal void Preview(PrintRequest printRequest, Authority authority)
        {
            // A valid licence passes nomark true, so licensed output has no watermark.
            DocumentContent(printRequest, authority.effective);
        }

        internal void ListPreview(PrintRequest printRequest, Authority authority)
        {
            ListDocumentContent(printRequest, authority.effective);
        }

        internal void Print(PrintRequest printRequest, Authority authority)
        {
            DocumentContent(printRequest, authority.effective);
            // Prints straight away with printDocument's current printer settings; no dialog is
            // shown.
            printDocument.Print();
        }

        internal void ListPrint(PrintRequest printRequest, Authority authority)
        {
            ListDocumentContent(printRequest, authority.effective);
            printDocument.Print();
        }

        /// <summary>
        /// 打印设置：只在授权有效时调用，不加水印
        /// </summary>
        internal void PrintDialog(PrintRequest printRequest)
        {
            // The watermark is off whatever the request holds; a cancelled dialog leaves the built
            // document unprinted.
            DocumentContent(printRequest, true);
            System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog();
            dialog.Document = printDocument;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                printDocument.Print();
            }
        }

        /// <summary>
        /// 按模版类型生成打印文档
        /// </summary>
        private void DocumentContent(PrintRequest printRequest, bool nomark)
        {
            // Only the editor type takes the editor path, which ignores the datasource; any other
            // type, null included, is read as a print template with one datasource object.
            if (PrintConstant.文本编辑类型.Equals(printRequest.type))
            {
                EditorToCanvas.PrintDocumentContent(printDocument, EditorJson.ConverDocumentJson(printRequest.template), nomark);
            }
            else
            {
                PrintToCanvas.PrintDocumentContent(printDocument, PrintJson.converTempletJson(printRequest.template), PrintJson.converDatasourceJson(printRequest.datasource), nomark);
            }
        }

        private void ListDocumentContent(PrintRequest printRequest, bool nomark)
        {
            // The datasource is read as a JSON array, so one document holds the pages of every
            // record.
            PrintToCanvas.ListPrintDocumentContent(printDocument, PrintJson.converTempletJson(printRequest.template), PrintJson.converDatasourceJsonArray(printRequest.datasource), nomark);
        }
    }
}
