/*
 * Tests logging in to the local SQL Server as sa. ConnectDlg must reject a wrong password, keep
 * itself open, and save the server, login and encrypted password once a login succeeds. Form1 must
 * list the vault server's system orgs only after a good login. Private Form1 methods are reached
 * by reflection through TestSupport.
 */
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LansaTra.Helpers;
using Xunit;

namespace CreateCompany.Tests
{
    public class ConnectTests
    {
        /// <summary>
        /// The sa password of the local SQL Server, which CreateCompanyTests also uses; it has to
        /// match that server's login.
        /// </summary>
        public const string SaPassword = "SaPassw0rd";

        [Fact]
        public void ConnectDialogStaysOnAWrongLoginAndSavesARightOne()
        {
            var dialog = new ConnectDlg { ServerName = "localhost", LoginID = "sa", LoginPW = "wrong" };
            var clicks = 0;

            // The handler runs on each timer tick while the dialog is open. On the first call
            // clicks is 0, so OK is pressed with the wrong password and the login error box is
            // recorded. On the second call clicks is 1, so the right password is set first.
            var messages = TestSupport.WithDialogs(() => dialog.ShowDialog(), f =>
            {
                if (clicks++ == 1)
                    dialog.LoginPW = SaPassword;
                TestSupport.Get<Button>(f, "btnOK").PerformClick();
            });

            // Exactly two presses show that the dialog stayed open after the failed login and
            // closed after the good one.
            Assert.Equal(2, clicks);
            Assert.Contains("Login failed for user 'sa'", messages.Single());
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal("localhost", Properties.Settings.Default.LAST_SERVER_NAME);
            Assert.Equal("sa", Properties.Settings.Default.LAST_LOGINID);
            // The saved password is stored encrypted, so it is decrypted before comparing.
            Assert.Equal(SaPassword, TripleDES.Decrypt(Properties.Settings.Default.LAST_PASSWORD));
        }

        [Fact]
        public void VaultLoginListsTheSystemOrgsOfTheVaultServer()
        {
            TestSupport.Install("vault");
            // GetInstance is used across tests, so VaultSettings is reset to make the null check
            // below meaningful.
            OrgList.GetInstance().VaultSettings = null;
            var form = new Form1();
            var systemOrgs = TestSupport.Get<ComboBox>(form, "cboSystemOrgs");

            TestSupport.Call(form, "SetVaultConnectionInfo", "sa", "wrong");
            TestSupport.Call(form, "InitSystemOrgsCombobox");
            // A wrong login must leave no vault settings and no orgs in the list.
            Assert.Null(OrgList.GetInstance().VaultSettings);
            Assert.Empty(systemOrgs.Items);

            TestSupport.Call(form, "SetVaultConnectionInfo", "sa", SaPassword);
            TestSupport.Call(form, "InitSystemOrgsCombobox");
            // Sorted because the order of the combo box items is not part of the check.
            Assert.Equal(new[] { "DEMSYS", "SAMSYS" }, systemOrgs.Items.Cast<string>().OrderBy(id => id));
            Assert.True(systemOrgs.Enabled);
            Assert.Equal(Dns.GetHostName(), TestSupport.Get<TextBox>(form, "txtServerName").Text);
            Assert.Equal("Microsoft SQL Server", TestSupport.Get<TextBox>(form, "txtServerType").Text);
            Assert.Equal("sa", TestSupport.Get<ComboBox>(form, "cboUserName").Text);
            // After a vault login, the authentication and password inputs are locked.
            Assert.False(TestSupport.Get<ComboBox>(form, "cboAuthentication").Enabled);
            Assert.False(TestSupport.Get<TextBox>(form, "txtPassword").Enabled);
        }
    }
}
