using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using LansaTra.Helpers;

namespace CreateCompany
{
    /// <summary>
    /// Shows and edits the license of this program. OK asks the license server to activate the
    /// licensee and key, and closes only when the server grants it.
    /// </summary>
    public partial class License : Form
    {
        private readonly LicenseData _licenseData;

        public License(LicenseData licenseData)
        {
            InitializeComponent();

            Text = Application.ProductName + " License";
            _licenseData = licenseData;
            txtLicensee.Text = licenseData.Licensee;
            txtLicenseKey.Text = licenseData.LicenseKey;
            ShowActivation();
        }

        private void ShowActivation()
        {
            txtSerialNumber.Text = _licenseData.SerialNumber;
            txtExpires.Text = _licenseData.Activated() ? _licenseData.Expires.ToShortDateString() : string.Empty;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _licenseData.Licensee = txtLicensee.Text.Trim();
            _licenseData.LicenseKey = txtLicenseKey.Text.Trim();

            Cursor.Current = Cursors.WaitCursor;
            string message;
            var granted = _licenseData.Activate(out message);
            Cursor.Current = Cursors.Default;
            ShowActivation();

            if (!granted)
            {
                Form1.DisplayError(message);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The licensee and key as the license file keeps them, and what the license server said of
        /// them in this session. A license that the server has not activated counts as expired.
        /// </summary>
        public class LicenseData
        {
            private string _licensee = string.Empty;
            private bool _activated;

            public string Licensee
            {
                get { return _licensee; }
                set { _licensee = value ?? string.Empty; }
            }

            public string LicenseKey { get; set; }
            public string SerialNumber { get; private set; } = string.Empty;
            public bool ActiveOldMethod { get; private set; }
            public DateTime Expires { get; private set; }

            public bool Activated()
            {
                return _activated;
            }

            public bool Expired(int days)
            {
                int daysToExpire;
                return Expired(days, out daysToExpire);
            }

            /// <summary>
            /// True when the license ends within the given number of days: Expired(0) means it has
            /// already ended; a license that ends today is not yet expired.
            /// </summary>
            public bool Expired(int days, out int daysToExpire)
            {
                daysToExpire = _activated ? (int)(Expires.Date - DateTime.Today).TotalDays : 0;
                return !_activated || daysToExpire < days;
            }

            /// <summary>
            /// Asks the license server to activate the licensee and key. The answer is lines of
            /// Name=Value: Granted, and when granted SerialNumber, Expires (yyyy-MM-dd) and
            /// OldMethod; when refused, Message.
            /// </summary>
            public bool Activate(out string message)
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        var answer = client.UploadValues(Properties.Settings.Default.URLLicenseActivation,
                            new NameValueCollection { { "licensee", Licensee }, { "key", LicenseKey ?? string.Empty } });
                        var values = Helper.ReadValues(Encoding.UTF8.GetString(answer));

                        if (!string.Equals(values["Granted"], "true", StringComparison.OrdinalIgnoreCase))
                        {
                            message = values["Message"] ?? "The license server refused the activation.";
                            return false;
                        }
                        SerialNumber = values["SerialNumber"] ?? string.Empty;
                        Expires = DateTime.ParseExact(values["Expires"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        ActiveOldMethod = string.Equals(values["OldMethod"], "true", StringComparison.OrdinalIgnoreCase);
                        _activated = true;
                        message = null;
                        return true;
                    }
                }
                catch (Exception ex) when (ex is WebException || ex is IOException || ex is FormatException || ex is ArgumentNullException)
                {
                    message = "The license server could not be reached: " + ex.Message;
                    return false;
                }
            }
        }
    }
}
