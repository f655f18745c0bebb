/*
 * Builds the about dialog and fills its single label with four CRLF-separated lines, each a
 * Chinese caption followed by a SystemConstant value.
 */
using System.Windows.Forms;

namespace printer
{
    /// <summary>
    /// 关于软件：版本和联系方式
    /// </summary>
    public partial class AboutSystemForm : Form
    {
        public AboutSystemForm()
        {
            InitializeComponent();
            this.infoLabel.Text = "版本：" + SystemConstant.Version + "\r\n"
                + "QQ：" + SystemConstant.ContactQQ + "\r\n"
                + "邮箱：" + SystemConstant.ContactEmail + "\r\n"
                + "网站：" + SystemConstant.Website;
        }
    }
}
