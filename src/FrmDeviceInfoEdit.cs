/*
 * Lists every device row in a grid and writes back the three editable columns for the rows the
 * user changed. Showing the form reloads the table into _devices and binds it to the grid. Save
 * commits pending grid edits into that table, updates only the rows marked Modified by
 * F_DeviceIndex, then accepts the changes so that the next save skips them. FormInstance shares
 * one form, which is built on first use.
 */
using GARVOZA.DBUtility;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>设备状态: T_Base_Device rows; F_LockedState, F_ManTaskReserve and F_HaveGoods can be edited and saved.</summary>
    public partial class FrmDeviceInfoEdit : Form
    {
        private static FrmDeviceInfoEdit _formInstance;
        //单件设计模式
        public static FrmDeviceInfoEdit FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmDeviceInfoEdit();
                }
                return FrmDeviceInfoEdit._formInstance;
            }
            set { FrmDeviceInfoEdit._formInstance = value; }
        }

        /// <summary>
        /// Stays null until the form is first shown, and Save reads the row states of this table.
        /// </summary>
        private DataTable _devices;

        public FrmDeviceInfoEdit()
        {
            InitializeComponent();
            _formInstance = this;
        }

        private void FrmDeviceInfoEdit_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            _devices = DbHelperSQL.Query("select F_DeviceIndex, F_DeviceName, F_DeviceKindIndex, F_LockedState, F_ManTaskReserve, F_ErrorCode, F_HaveGoods, F_RunState from T_Base_Device order by F_DeviceIndex").Tables[0];
            dgvDevice.DataSource = _devices;
            // Headers pair by position with the select list, so its column order must stay as it
            // is. Only indexes 3, 4 and 6 (锁定状态, 调度任务预约, 有货) are left editable.
            string[] headers = { "设备索引", "设备名称", "设备种类", "锁定状态", "调度任务预约", "故障代码", "有货", "运行状态" };
            for (int i = 0; i < headers.Length; i++)
            {
                dgvDevice.Columns[i].HeaderText = headers[i];
                dgvDevice.Columns[i].ReadOnly = !(i == 3 || i == 4 || i == 6);
            }
            dgvDevice.AutoResizeColumns();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Pushes the cell and the current row still being edited into the DataTable. Without
            // this, the last change would not yet be Modified and would be skipped.
            dgvDevice.EndEdit();
            BindingContext[_devices].EndCurrentEdit();
            int count = 0;
            foreach (DataRow dr in _devices.Rows)
            {
                if (dr.RowState != DataRowState.Modified) continue;
                count += DbHelperSQL.ExecuteSql("update T_Base_Device set F_LockedState=@F_LockedState, F_ManTaskReserve=@F_ManTaskReserve, F_HaveGoods=@F_HaveGoods where F_DeviceIndex=@F_DeviceIndex",
                    new SqlParameter("@F_LockedState", dr["F_LockedState"]),
                    new SqlParameter("@F_ManTaskReserve", dr["F_ManTaskReserve"]),
                    new SqlParameter("@F_HaveGoods", dr["F_HaveGoods"]),
                    new SqlParameter("@F_DeviceIndex", dr["F_DeviceIndex"]));
            }
            // Marks every row Unchanged, so a second click with no new edits saves nothing. count
            // adds up ExecuteSql's return values.
            _devices.AcceptChanges();
            MessageBox.Show("已保存" + count + "台设备。", "设备状态");
        }
    }
}
