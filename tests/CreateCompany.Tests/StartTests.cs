/*
 * Tests Form1 as the program starts and through its menus. Start checks run against a chosen stub
 * installation and end at the licence dialog or the not-installed message. Close, About, the
 * update check, the user guide and the home page are exercised one by one. The update check and
 * home page are answered by the stub web site, which reads the update file on each request.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LansaTra.Helpers;
using Xunit;

namespace CreateCompany.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartPassesItsChecksAndEndsAtTheLicenseDialogWhoseCancelClosesTheProgram()
        {
            TestSupport.Install("vault");
            // Removing the saved licence makes start open the licence dialog; get_LicenseFilePath
            // is the static property's getter.
            File.Delete((string)TestSupport.Call(typeof(Form1), "get_LicenseFilePath"));
            var form = new Form1();
            string dialog = null;

            // Application.Run returns only once the form closes, so Cancel in the licence dialog
            // must end the program.
            var messages = TestSupport.WithDialogs(() => Application.Run(form), f =>
            {
                dialog = f.GetType().Name;
                TestSupport.Get<Button>(f, "btnCancel").PerformClick();
            });

            // No message boxes means that every start check passed before the licence dialog.
            Assert.Empty(messages);
            Assert.Equal("License", dialog);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void StartWithoutTheInstallationSaysSoAndCloses()
        {
            TestSupport.Install("none");
            var form = new Form1();

            // No handler is needed because only the not-installed message box appears before the
            // form closes.
            var messages = TestSupport.WithDialogs(() => Application.Run(form));

            Assert.Equal(new[] { Properties.Resources.MSG_ACCPAC_NOT_INSTALLED }, messages);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void CloseButtonAndMenuCloseTheForm()
        {
            foreach (var handler in new[] { "btnClose_Click", "closeToolStripMenuItem_Click" })
            {
                var form = new Form1();
                form.CreateControl();
                TestSupport.Call(form, handler, null, EventArgs.Empty);
                // The handler name is the assertion message, so a failure shows which of the two
                // handlers did not close the form.
                Assert.True(form.IsDisposed, handler);
            }
        }

        [Fact]
        public void AboutShowsTheAssemblyVersion()
        {
            string version = null;
            TestSupport.WithDialogs(() => TestSupport.Call(new Form1(), "aboutToolStripMenuItem_Click", null, EventArgs.Empty), f =>
            {
                version = TestSupport.Get<Label>(f, "labelVersion").Text;
                TestSupport.Get<Button>(f, "okButton").PerformClick();
            });

            // The About box must show the assembly version after "Version ".
            Assert.Equal("Version " + typeof(Form1).Assembly.GetName().Version, version);
        }

        [Fact]
        public void CheckForUpdatesComparesTheBuildDateWithTheServedRelease()
        {
            string status = null;
            TestSupport.WithDialogs(() => TestSupport.Call(new Form1(), "checkForProductUpdatesToolStripMenuItem_Click", null, EventArgs.Empty), f =>
            {
                status = TestSupport.Get<Label>(f, "lblStatus").Text;
                f.Close();
            });
            // The live check compares the build date with the release the served update file
            // names, so which status is expected depends on when the program was built.
            Assert.Equal(Helper.BuildDate.Date >= new DateTime(2026, 11, 30), status.Contains("is up to date"));

            // The constructor takes the build date to compare. An early date must offer the newer
            // release and its download link; a late one must report up to date.
            var older = new CheckForUpdates(new DateTime(2026, 1, 1));
            Assert.Contains("A newer version", TestSupport.Get<Label>(older, "lblStatus").Text);
            Assert.EndsWith("CreateCompany-1.1.0.msi", TestSupport.Get<LinkLabel>(older, "lnkDownload").Text);
            var newer = new CheckForUpdates(new DateTime(2099, 1, 1));
            Assert.Contains("is up to date", TestSupport.Get<Label>(newer, "lblStatus").Text);
        }

        [Fact]
        public void UserGuideAndHomePageAreThere()
        {
            var guide = Path.Combine(Application.StartupPath, Properties.Settings.Default.PathUserGuide);
            // The user guide beside the program must be a PDF, which starts with "%PDF".
            Assert.StartsWith("%PDF", File.ReadAllText(guide));

            using (var client = new WebClient())
                Assert.Contains("LansaTra Software Inc.", client.DownloadString(Properties.Settings.Default.URLLansaTra));
        }
    }
}
