/*
 * The three properties read and write the text boxes directly, so a caller can fill them before
 * showing the dialog and read them back after OK. btnOK_Click tests the values through SqlLib
 * before anything is stored.
 */
using System;
using System.Windows.Forms;
using LansaTra.Helpers;

namespace CreateCompany
{
    /// <summary>
    /// Asks for the SQL Server and login. OK closes only once a connection with them succeeds, and
    /// saves them, the password encrypted, as the last used values.
    /// </summary>
    public partial class ConnectDlg : Form
    {
        public ConnectDlg()
        {
            InitializeComponent();
        }

        public string ServerName
        {
            get { return txtServerName.Text; }
            set { txtServerName.Text = value; }
        }

        public string LoginID
        {
            get { return txtLoginID.Text; }
            set { txtLoginID.Text = value; }
        }

        public string LoginPW
        {
            get { return txtLoginPW.Text; }
            set { txtLoginPW.Text = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The connection is opened only to prove that the values work and is closed at
                // once. Any exception shows its message and leaves the dialog open.
                SqlLib.Disconnect(SqlLib.Connect(ServerName, LoginID, LoginPW));
            }
            catch (Exception ex)
            {
                // The early return skips the reset below, so the cursor is restored here before
                // the error is shown.
                Cursor.Current = Cursors.Default;
                Form1.DisplayError(ex.Message);
                return;
            }
            Cursor.Current = Cursors.Default;

            Properties.Settings.Default.LAST_SERVER_NAME = ServerName;
            Properties.Settings.Default.LAST_LOGINID = LoginID;
            // This is reached only after a successful login, so values that failed never overwrite
            // the saved ones.
            Properties.Settings.Default.LAST_PASSWORD = TripleDES.Encrypt(LoginPW);
            Properties.Settings.Default.Save();

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
