/*
 * Downloads the update information from the address in the application settings, parses it into
 * name-value pairs and compares its release date with the build date passed in. A newer release
 * shows a message and a visible download link. Otherwise the status says the program is up to
 * date. Web or parse failures replace the status text with the error message.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using LansaTra.Helpers;

namespace CreateCompany
{
    /// <summary>
    /// Compares the build date with the latest release on the web site. The update information is
    /// lines of Name=Value: ReleaseDate (yyyy-MM-dd) and Download (the address of the release).
    /// </summary>
    public partial class CheckForUpdates : Form
    {
        public CheckForUpdates(DateTime buildDate)
        {
            InitializeComponent();

            try
            {
                NameValueCollection values;
                using (var client = new WebClient())
                {
                    values = Helper.ReadValues(client.DownloadString(Properties.Settings.Default.URLUpdates));
                }

                // A missing ReleaseDate becomes "", so ParseExact throws a FormatException, which
                // the handler below reports.
                var released = DateTime.ParseExact(values["ReleaseDate"] ?? string.Empty, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                // Only calendar days are compared, so a release on the build day counts as up to
                // date.
                if (released.Date > buildDate.Date)
                {
                    lblStatus.Text = string.Format("A newer version of {0}, released {1}, is available. This version was built {2}.",
                                                   Application.ProductName, released.ToShortDateString(), buildDate.ToShortDateString());
                    lnkDownload.Text = values["Download"];
                    lnkDownload.Visible = true;
                }
                else
                {
                    lblStatus.Text = string.Format("This version of {0} is up to date.", Application.ProductName);
                }
            }
            catch (Exception ex) when (ex is WebException || ex is FormatException)
            {
                lblStatus.Text = "The update information could not be read from the web site: " + ex.Message;
            }
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the Download value shown as the link text, and any failure is passed to
                // Form1.DisplayException.
                Process.Start(lnkDownload.Text);
            }
            catch (Exception ex)
            {
                Form1.DisplayException(ex);
            }
        }
    }
}
