/*
 * Login dialog: Load binds the user list from T_Base_Users, and OK checks the chosen user's
 * password against the same table. Only on a match does it store the user ID in
 * CStaticClass.UserID and close with DialogResult OK, while Cancel closes with DialogResult
 * Cancel.
 */
using GARVOZA.DBUtility;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace GARVOZA.WCS
{
    /// <summary>The login dialog: a user of T_Base_Users and the user's password.</summary>
    public partial class FrmLogin : Form
    {
        private static FrmLogin _formInstance;
        //单件设计模式
        public static FrmLogin FormInstance
        {
            get
            {
                if (_formInstance == null)
                {
                    _formInstance = new FrmLogin();
                }
                return FrmLogin._formInstance;
            }
            set { FrmLogin._formInstance = value; }
        }

        public FrmLogin()
        {
            InitializeComponent();
            // The constructor registers itself, so FormInstance returns the latest form built,
            // whether by the getter or by new.
            _formInstance = this;
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            // DisplayMember and ValueMember are set before DataSource so SelectedValue yields
            // F_UserID as soon as the rows are bound.
            cbUser.DisplayMember = "F_UserName";
            cbUser.ValueMember = "F_UserID";
            cbUser.DataSource = DbHelperSQL.Query("select F_UserID,F_UserName from T_Base_Users order by F_UserID").Tables[0];
            ActiveControl = tbPassword;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SelectedValue is null when the table has no users.
            if (cbUser.SelectedValue == null || tbPassword.Text == "")
            {
                MessageBox.Show("请选择用户并输入密码！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string userID = cbUser.SelectedValue.ToString();
            // User and password are checked in one query, so an unknown user and a wrong password
            // get the same message.
            if (!DbHelperSQL.Exists("select count(*) from T_Base_Users where F_UserID=@UserID and F_Password=@Password",
                new SqlParameter("@UserID", userID), new SqlParameter("@Password", tbPassword.Text)))
            {
                MessageBox.Show("用户名或密码错误！", "操作提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbPassword.SelectAll();
                tbPassword.Focus();
                return;
            }
            CStaticClass.UserID = userID;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
