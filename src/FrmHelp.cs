using WeifenLuo.WinFormsUI.Docking;

namespace GARVOZA.WCS
{
    /// <summary>A short help text of the main menu.</summary>
    public partial class FrmHelp : DockContent
    {
        public FrmHelp()
        {
            InitializeComponent();
        }
    }
}
