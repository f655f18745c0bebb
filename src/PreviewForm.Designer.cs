namespace printer
{
    partial class PreviewForm
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PreviewForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "PreviewForm";
            this.Text = "打印预览";
            this.ResumeLayout(false);

        }
    }
}
