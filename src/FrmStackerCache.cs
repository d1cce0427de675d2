/*
 * Read-only grid of the barcodes cached per stacking machine: T_Base_PLC_Ask rows of kind 2 joined
 * to their device names, queried again whenever the window becomes visible or Refresh is clicked.
 */
using GARVOZA.DBUtility;
using System;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>叠盘机缓存: the barcodes each stacking machine holds (T_Base_PLC_Ask rows of kind 2). Read only.</summary>
    public partial class FrmStackerCache : Form
    {
        private static FrmStackerCache _formInstance;
        //单件设计模式
        public static FrmStackerCache FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmStackerCache();
                }
                return FrmStackerCache._formInstance;
            }
            set { FrmStackerCache._formInstance = value; }
        }

        public FrmStackerCache()
        {
            InitializeComponent();
            _formInstance = this;
        }

        private void FrmStackerCache_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the window reuses the Refresh handler, so it never displays rows left over
            // from an earlier showing.
            if (Visible) btnRefresh_Click(sender, e);
        }

        /// <summary>
        /// The left join keeps a row whose F_BindingDevice has no T_Base_Device entry, showing it
        /// with an empty device name.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // F_BindingDevice is the stacking machine, F_DeviceIndex its PLC request.
            dgvCache.DataSource = DbHelperSQL.Query("select a.F_BindingDevice as 叠盘机, d.F_DeviceName as 设备名称, a.F_DeviceIndex as 申请设备索引, a.F_BarCode as 缓存箱码, a.F_BOX_LABLE as 箱标签, a.F_FirstProject as 上次放行时间"
                + " from T_Base_PLC_Ask a left join T_Base_Device d on d.F_DeviceIndex=a.F_BindingDevice"
                + " where a.F_Askkind=2 order by a.F_BindingDevice").Tables[0].DefaultView;
            // Widths are recomputed after each new DataSource, so long barcodes stay readable.
            dgvCache.AutoResizeColumns();
        }
    }
}
