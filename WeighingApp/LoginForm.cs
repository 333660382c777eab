/*
 * Presents the login dialog: the user list comes from UsersBLL when the form loads, and OK or
 * Enter runs TryLogin. Login encodes the typed password with LicenseManage.Encode, asks UsersBLL
 * to match it, and on success fills UserLoginManager and refreshes the privileges, so callers read
 * the session once the dialog returns OK. Login is static and can run without the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Weighing.BLL;

namespace Weighing
{
    /// <summary>The login dialog: checks the user's password through UsersBLL and fills UserLoginManager.</summary>
    public class LoginForm : Form
    {
        readonly ComboBox cmbUser = new ComboBox { Name = "cmbUser", Width = 200 };
        readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Width = 200, UseSystemPasswordChar = true };
        readonly Button btnOk = new Button { Name = "btnOk", Text = "登录", Width = 90 };
        /// <summary>
        /// Its DialogResult alone closes the dialog with Cancel, so no click handler is needed.
        /// </summary>
        readonly Button btnCancel = new Button { Name = "btnCancel", Text = "退出", Width = 90, DialogResult = DialogResult.Cancel };
        readonly Label lblTip = new Label { Name = "lblTip", AutoSize = true, ForeColor = Color.Red };

        public LoginForm()
        {
            Name = "LoginForm";
            // With Program.IsTrial a marker is appended to the translated title.
            Text = MultiLanguage.Instance.Trans(Name, "用户登录") + (Program.IsTrial ? " (试用版)" : string.Empty);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 190);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(16) };
            table.Controls.Add(new Label { Name = "lblUser", Text = "用户名", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(cmbUser, 1, 0);
            table.Controls.Add(new Label { Name = "lblPassword", Text = "密码", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(txtPassword, 1, 1);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            table.Controls.Add(buttons, 1, 2);
            table.Controls.Add(lblTip, 1, 3);
            Controls.Add(table);
            // Enter triggers the same TryLogin as clicking OK, and Escape presses Cancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnOk.Click += (s, e) => TryLogin();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            MultiLanguage.Instance.Trans(Name, this, false);   // the title, translated with the trial mark, is set above
            DogCheckedHelper.LoginLoadCheckDogInfo(Text, lblTip.Text);
            try
            {
                // A failing user lookup is logged and leaves the list empty; the dialog still
                // opens and a name can be typed.
                cmbUser.Items.AddRange(UsersBLL.Instance.GetUserList().Select(u => (object)u.UserName).ToArray());
                if (cmbUser.Items.Count > 0)
                {
                    cmbUser.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        void TryLogin()
        {
            // The name is trimmed but the password is not, so surrounding spaces in a password
            // count.
            var user = Login(cmbUser.Text.Trim(), txtPassword.Text);
            if (user == null)
            {
                lblTip.Text = MultiLanguage.Instance.Trans("用户名或密码错误");
                // On failure the dialog stays open with the tip shown and the password selected
                // for retyping.
                txtPassword.SelectAll();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Checks name and password; on success fills the session and returns the user.</summary>
        public static Entity.UsersEntity Login(string userName, string password)
        {
            // A blank name fails without reaching UsersBLL.
            if (string.IsNullOrWhiteSpace(userName))
            {
                return null;
            }
            var user = UsersBLL.Instance.CheckUserPassword(userName, LicenseManage.Encode(password ?? string.Empty));
            if (user != null)
            {
                // Session fields are set before RefreshCurrent is called, and only on a match; a
                // failed login leaves the previous session values as they were.
                UserLoginManager.UserId = user.UserID;
                UserLoginManager.UserName = user.UserName;
                UserPrivilegesHelper.RefreshCurrent();
                LogHelper.Trace("用户登录:" + user.UserName);
            }
            return user;
        }
    }
}
