/*
 * Tests licence handling. The stub web site's activation always refuses, so the dialog must report
 * the refusal, stay open and leave the licence unactivated. A saved licence must read back and
 * appear in the licence menu's dialog.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace CreateCompany.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void TheLicenseServerRefusesActivationAndTheDialogStays()
        {
            // A new, empty licence counts as expired at 0.
            Assert.True(new License.LicenseData().Expired(0));

            var data = new License.LicenseData { Licensee = "Sample Client", LicenseKey = "ABCD-1234" };
            var dialog = new License(data);
            var clicks = 0;
            var result = DialogResult.None;

            // On the first tick clicks is 0 and OK sends the activation; the refusal box is
            // recorded. The next tick presses Cancel.
            var messages = TestSupport.WithDialogs(() => result = dialog.ShowDialog(), f =>
                TestSupport.Get<Button>(f, clicks++ == 0 ? "btnOK" : "btnCancel").PerformClick());

            Assert.Equal(2, clicks);
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "The license server did not accept this licensee and license key." }, messages);
            // A refusal leaves the data unactivated and still expired.
            Assert.False(data.Activated());
            Assert.True(data.Expired(0));
        }

        [Fact]
        public void SavedLicenseIsReadBackAndShownByTheLicenseMenu()
        {
            var form = new Form1();
            TestSupport.Set(form, "_licenseData", new License.LicenseData { Licensee = "Sample Client", LicenseKey = "KEY-1" });
            Assert.True((bool)TestSupport.Call(form, "SaveLicense"));

            var read = (License.LicenseData)TestSupport.Call(typeof(Form1), "ReadLicense");
            Assert.Equal("KEY-1", read.LicenseKey);
            // The read-back licence holds the key but an empty licensee.
            Assert.Equal("", read.Licensee);

            TestSupport.Set(form, "_licenseData", read);
            string shown = null;
            TestSupport.WithDialogs(() => TestSupport.Call(form, "licenseeInformationToolStripMenuItem_Click", null, EventArgs.Empty), f =>
            {
                shown = TestSupport.Get<TextBox>(f, "txtLicenseKey").Text;
                TestSupport.Get<Button>(f, "btnCancel").PerformClick();
            });
            // The licence dialog opened from the menu shows the saved key.
            Assert.Equal("KEY-1", shown);
        }
    }
}
