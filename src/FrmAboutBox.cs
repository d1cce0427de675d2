/*
 * Shows the assembly's simple name and, after 版本, its version in a fixed dialog that OK or Escape
 * closes.
 */
using System.Reflection;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>关于: program name and version from the assembly.</summary>
    public partial class FrmAboutBox : Form
    {
        public FrmAboutBox()
        {
            InitializeComponent();
            AssemblyName name = typeof(FrmAboutBox).Assembly.GetName();
            lblName.Text = name.Name;
            lblVersion.Text = "版本 " + name.Version;
        }
    }
}
