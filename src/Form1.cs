/*
 * Creates a company database on SQL Server by copying an existing system org: the new database
 * takes the system database's collation and recovery model, gets its tables from a script file,
 * gets the system org's sign-on as a db_owner user, and is then registered in the shared org list.
 * Form1_Shown runs a fixed sequence of gates: installation, access to the shared data folder,
 * administrator rights, license activation and expiry, and the server login. The login feeds
 * SetVaultConnectionInfo, which loads the orgs that fill the system combo. btnCreate_Click
 * validates the fields and calls CreateMssqldb. btnExtendedCreate_Click reads spreadsheet rows and
 * calls btnCreate_Click once per row, setting _bExtendedCreate so each row's success message is
 * held back. _accpacConfig and _orgList are shared singletons, and creation needs the combo
 * already filled from _orgList.orgs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using LansaTra.AccpacAPI;
using LansaTra.Helpers;

namespace CreateCompany
{
    public partial class Form1 : Form
    {
        #region Class Variables

        /// <summary>
        /// Number of days before expiry in which Form1_Shown shows the expiring-license prompt.
        /// </summary>
        private const int LICENSE_GRACE_PERIOD = 30;
        /// <summary>
        /// Role given to the sign-on user in each new database; role names are compared with it
        /// ignoring case.
        /// </summary>
        private const string DATABASE_ROLE_DBO = "db_owner";
        /// <summary>
        /// Licensee or client name which, together with serial number "000000", makes the extended
        /// create button visible.
        /// </summary>
        private const string LansaTraSoftwareInc = "LANSATRA SOFTWARE INC";

        /// <summary>
        /// Last spreadsheet picked; it becomes the initial file name the next time the open dialog
        /// is shown.
        /// </summary>
        private string _spreadSheet = string.Empty;
        /// <summary>
        /// Has no value until Form1_Shown calls ReadLicense; the License dialogs change it and
        /// SaveLicense writes it back to disk.
        /// </summary>
        private License.LicenseData _licenseData;
        /// <summary>
        /// True only while a bulk run is in progress, so DisplayCreationMessage suppresses the
        /// success message for each row.
        /// </summary>
        private bool _bExtendedCreate;

        /// <summary>
        /// Singletons read across the form; _orgList carries both the org records and the
        /// VaultSettings used to reach the server.
        /// </summary>
        private readonly AccpacConfig _accpacConfig = AccpacConfig.GetInstance();
        private readonly OrgList _orgList = OrgList.GetInstance();

        #endregion

        #region Database Creation

        public Form1()
        {
            // The designer adds two authentication items, but the lines below replace them with a
            // single choice.
            InitializeComponent();

            // Initialize the titles for all of the forms
            Text = AssemblyProduct;
            // Gives the user name combo one blank item; EnableAuthenticationFields later
            // overwrites its text with the vault login.
            cboUserName.Items.Add(string.Empty);

            // Initialize authentication types
            cboAuthentication.Items.Clear();
            // Only server authentication is offered, so GetConnectionString always builds the SQL
            // login form unless the combo text is changed elsewhere.
            cboAuthentication.Items.Add(Properties.Resources.AUTHENTICATE_SERVER);
            // Selecting the only item makes the combo text equal the resource string that
            // GetConnectionString compares against.
            cboAuthentication.Text = cboAuthentication.Items[0].ToString();
        }

        private void DisplayCreationMessage(string sError)
        {
            // Formats the resource message with the org ID being created and the exception text.
            DisplayError(string.Format(Properties.Resources.MSG_DB_CREATE_ERROR, txtOrgID.Text, sError));
        }

        private void DisplayCreationMessage(int iErrorCode)
        {
            // Zero means InsertOrgRecord succeeded; any other value is treated as its error code
            // and shown in the error message.
            if (iErrorCode == 0)
            {
                // During a bulk run the outcome is reported once at the end through the totals in
                // btnExtendedCreate_Click.
                if (_bExtendedCreate) return;
                // An ID that equals its description, ignoring case, uses the shorter message: ID
                // "ABC" with description "abc" shows the no-description text, while "ABC" with
                // "Acme" shows both.
                DisplayMessage(txtOrgID.Text.Equals(txtOrgDescription.Text, StringComparison.CurrentCultureIgnoreCase)
                                   ? string.Format(Properties.Resources.MSG_DB_CREATED_NO_DESC, txtOrgID.Text)
                                   : string.Format(Properties.Resources.MSG_DB_CREATED_DESC, txtOrgID.Text,
                                                   txtOrgDescription.Text));
            }
            else
            {
                DisplayError(string.Format(Properties.Resources.MSG_DB_CREATE_ERROR, txtOrgID.Text, iErrorCode));
            }
        }

        /// <summary>
        /// Reads a script that sits next to the executable. It returns null after showing a message
        /// when the file is missing or reading fails, so callers only need to check for null.
        /// </summary>
        private static string GetDbScript(string sFile)
        {
            try
            {
                // The name passed in is resolved relative to Application.StartupPath, not the
                // current directory.
                var filePath = Path.Combine(Application.StartupPath, sFile);
                var fiScript = new FileInfo(filePath);
                if (!fiScript.Exists)
                {
                    DisplayError(string.Format(Properties.Resources.MSG_SCRIPT_FILE_NOT_EXIST, filePath,
                                               Application.ProductName));
                    return null;
                }

                // The whole file is returned as one string, and the reader is disposed when the
                // using block exits through the return.
                using (var reader = fiScript.OpenText())
                    return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                DisplayException(ex);
            }
            // Reached only after an exception has already been shown.
            return null;
        }

        /// <summary>
        /// Create a Microsoft SQL Server database
        /// </summary>
        /// <returns>true - success; false - failure</returns>
        private bool CreateMssqldb()
        {
            // The user name normally comes from the vault login via EnableAuthenticationFields; a
            // blank name stops creation before any connection is opened.
            if (cboUserName.Text.Length == 0)
            {
                DisplayError(string.Format(Properties.Resources.MSG_USERNAME_CANNOT_BE_BLANK, lblUserName.Text, lblUserName.Text));
                return false;
            }

            // get the model/system db first
            if (!_orgList.orgs.Any(o => o.OrgID.Equals(cboSystemOrgs.Text)))
            {
                // Fails when the combo text matches no loaded org, for example after the org list
                // has changed.
                DisplayError(string.Format(Properties.Resources.MSG_MODEL_SYSTEMDB_NOT_EXIST, cboSystemOrgs.Text, txtOrgID.Text));
                return false;
            }
            // Single would throw if two orgs shared the ID; the Any check above has already ruled
            // out the empty case.
            var sysorg = _orgList.orgs.Single(org => org.OrgID.Equals(cboSystemOrgs.Text));

            // get the database name from the text box, and the rest from the source
            var sDatabase = txtDatabase.Text.Trim();
            // The new org starts as a clone of the system org, so the driver, server, sign-on and
            // other fields carry over; only the fields set below change.
            var newOrg = sysorg.Clone();
            newOrg.OrgID = txtOrgID.Text;
            newOrg.Description = txtOrgDescription.Text;
            newOrg.OrgType = AccpacOrgType.COMPANY;
            newOrg.SystemOrgID = sysorg.OrgID;
            // The specification is unpacked into DSN, server and database name, the database part
            // is replaced with the trimmed text from txtDatabase, and the result is repacked, so
            // the new spec differs from the system org's only in its database name.
            AccpacOrgs.UnpackDatabaseSpecification(newOrg.DatabaseSpecification, newOrg.DriverID, out newOrg.DSN, out newOrg.ServerName, out newOrg.DatabaseName);
            newOrg.DatabaseName = sDatabase;
            newOrg.DatabaseSpecification = AccpacOrgs.PackDatabaseSpecification(newOrg.DriverID, newOrg.DSN, newOrg.ServerName, newOrg.DatabaseName);

            // get the script text
            string sScript = GetDbScript("MSSQL.txt");
            // A missing or unreadable script stops creation before anything is connected or
            // created on the server.
            if (sScript == null) return false;

            // The wait cursor is reset in the first catch and in the finally of the second try,
            // which covers every path that follows.
            Cursor.Current = Cursors.WaitCursor;

            // These are declared outside both try blocks so the first catch and the later finally
            // can both close them.
            SqlConnection conn = null;
            ServerConnection srvConn = null;
            Server server;
            try
            {
                // Two connections share one connection string: conn runs the table script, and
                // srvConn backs the SMO Server object.
                conn = new SqlConnection(GetConnectionString());
                srvConn = new ServerConnection {ConnectionString = GetConnectionString()};
                conn.Open();
                srvConn.Connect();

                server = new Server(srvConn);
                // Reading Count makes SMO actually query the server, so a bad login fails inside
                // this try, with a login message, rather than during creation.
                var count = server.Databases.Count; //the object exists!
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                // The message is chosen by authentication text: the Windows text gives the
                // trusted-login message, the server text gives the server-login message, and any
                // other text shows the raw exception message.
                var sMsg = cboAuthentication.Text.Equals(Properties.Resources.AUTHENTICATE_WINDOWS)
                               ? string.Format(Properties.Resources.MSG_MSSQL_TRUSTED_LOGIN_FAILED,
                                               txtServerType.Text, txtServerName.Text, cboAuthentication.Text,
                                               cboUserName.Text, Properties.Resources.AUTHENTICATE_SERVER)
                               : cboAuthentication.Text.Equals(Properties.Resources.AUTHENTICATE_SERVER)
                                     ? string.Format(Properties.Resources.MSG_MSSQL_SERVER_LOGIN_FAILED,
                                                     txtServerType.Text, txtServerName.Text, cboAuthentication.Text)
                                     : ex.Message;

                DisplayError(sMsg);
                // The finally below belongs only to the second try, so this path has to close the
                // connections itself.
                if (srvConn != null) srvConn.Disconnect();
                if (conn != null) conn.Close();
                return false;
            }

            try
            {
                var bExists = false;
                Database sysDb = null;
                // One pass checks two things: whether the new name already exists (ignoring case)
                // and where the system database is (exact name match). The loop stops as soon as
                // both are known.
                for (var i = 0; i < server.Databases.Count; i++)
                {
                    bExists = bExists || server.Databases[i].Name.Equals(sDatabase, StringComparison.CurrentCultureIgnoreCase);
                    if (server.Databases[i].Name.Equals(sysorg.DatabaseName))
                    {
                        sysDb = server.Databases[i];
                    }
                    if (bExists && sysDb != null)
                    {
                        break;
                    }
                }

                // database exists? get out of here
                if (bExists)
                {
                    // A name clash is shown as information rather than an error; nothing is
                    // created and the finally still closes the connections.
                    DisplayMessage(string.Format(Properties.Resources.MSG_SERVER_DB_ALREADY_EXISTS,
                                                 lblDatabase.Text, sDatabase));
                    return false;
                }

                // source database doesn't exists? get out of here
                if (sysDb == null)
                {
                    // The system org is registered but its database was not found on this server,
                    // so there is nothing to copy settings from.
                    DisplayError(string.Format(Properties.Resources.MSG_MODEL_SYSTEMDB_NOT_EXIST,
                                               sysorg.OrgID, txtOrgID.Text));
                    return false;
                }

                // create the databse
                var db = new Database(server, sDatabase) { Collation = sysDb.Collation, RecoveryModel = sysDb.RecoveryModel };
                // The empty database is created with the collation and recovery model copied from
                // the system database.
                db.Create();

                // execute the create tables script
                conn.ChangeDatabase(sDatabase);
                // After ChangeDatabase, the command runs in the new database; the whole script
                // text is sent as a single command.
                var cmd = conn.CreateCommand();
                cmd.CommandText = sScript;
                cmd.ExecuteNonQuery();

                // skip for sa, which is already dbo, and provide a user for all others
                if (!sysorg.SignonID.Equals("sa", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Refresh reloads the SMO database collection so the new database can be
                    // fetched by name and its users listed.
                    server.Databases.Refresh();
                    db = server.Databases[sDatabase];

                    // check for user.  if any other than sa exists, just add him to dbo role
                    // simplest way to get the "login" is to enumerate through the users and compare user.login
                    User user = null;
                    // Users are matched on their Login rather than their user name, so an existing
                    // user mapped to the sign-on login is found even if the user name differs.
                    foreach (User userT in db.Users)
                    {
                        if (userT.Login.Equals(sysorg.SignonID))
                        {
                            user = userT;
                            break;
                        }
                    }
                    // create the "login" user in the new databse
                    // make this user dbo
                    if (user == null)
                    {
                        // No mapped user exists, so one named after the sign-on is created, mapped
                        // to the login of the same name, added to db_owner, and then altered.
                        user = new User(db, sysorg.SignonID) { Login = sysorg.SignonID };
                        user.Create();
                        user.AddToRole(DATABASE_ROLE_DBO);
                        user.Alter();
                    }
                    else
                    {
                        // An existing user is added to db_owner only when the role's member list
                        // does not already contain the login; only the first role whose name
                        // matches is examined.
                        foreach (DatabaseRole role in db.Roles)
                        {
                            if (role.Name.Equals(DATABASE_ROLE_DBO, StringComparison.CurrentCultureIgnoreCase))
                            {
                                var bAlreadyDbo = false;
                                foreach (var sMember in role.EnumMembers())
                                {
                                    if (sMember.Equals(user.Login))
                                    {
                                        bAlreadyDbo = true;
                                        break;
                                    }
                                }
                                if (bAlreadyDbo) break;
                                user.AddToRole(DATABASE_ROLE_DBO);
                                user.Alter();
                                break;
                            }
                        }
                    }
                }

                // register the new org
                var iResult = _orgList.InsertOrgRecord(newOrg);
                // When registration fails, the database created above stays on the server while
                // the org list does not contain it.
                if (iResult != 0)
                {
                    DisplayCreationMessage(iResult);
                    return false;
                }
                // On success this shows the created message, unless a bulk run is in progress.
                DisplayCreationMessage(iResult);
                return true;
            }
            catch (Exception ex)
            {
                // Any SMO or SQL failure after connecting ends here; objects created before the
                // failure are not removed.
                DisplayCreationMessage(ex.Message);
                return false;
            }
            finally
            {
                // This runs on every exit from the second try, including the early returns for an
                // existing name or a missing system database.
                Cursor.Current = Cursors.Default;
                srvConn.Disconnect();
                conn.Close();
            }
        }

        #endregion

        #region Form Event Handlers

        /// <summary>
        /// True when the current Windows identity is in the built-in Administrators role; a null
        /// identity counts as false.
        /// </summary>
        private static bool RunningAsAdministrator
        {
            get
            {
                var identity = WindowsIdentity.GetCurrent();
                if (identity != null)
                {
                    var principal = new WindowsPrincipal(identity);
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
                return false;
            }
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The duplicate check uses an exact, case-sensitive ID match and runs before the blank
            // checks, so an empty ID only passes it when no org has an empty ID.
            if (_orgList.orgs.Any(org => org.OrgID.Equals(txtOrgID.Text)))
            {
                DisplayError(string.Format(Properties.Resources.MSG_DB_ALREADY_EXISTS, txtOrgID.Text));
                return;
            }

            // Each blank required field names its group box and label in the message, and only the
            // first blank one is reported.
            if (txtOrgID.Text.Equals(string.Empty))
            {
                DisplayError(string.Format(Properties.Resources.MSG_GROUP_FIELD_CANNOT_BE_BLANK,
                                           grpCompanyInformation.Text, lblOrgID.Text));
                return;
            }
            if (txtOrgDescription.Text.Equals(string.Empty))
            {
                DisplayError(string.Format(Properties.Resources.MSG_GROUP_FIELD_CANNOT_BE_BLANK,
                                           grpCompanyInformation.Text, lblOrgDescription.Text));
                return;
            }
            if (txtDatabase.Text.Equals(string.Empty))
            {
                DisplayError(string.Format(Properties.Resources.MSG_GROUP_FIELD_CANNOT_BE_BLANK,
                                           grpServerInformation.Text, lblDatabase.Text));
                return;
            }

            //create database
            if (!CreateMssqldb())
            {
                // A failed create leaves the fields filled so the user can correct them.
                return;
            }

            // The org list is reloaded so the new company counts in later duplicate checks and in
            // bulk totals. The system combo is rebuilt with its selection kept. A vault that cannot
            // be read again leaves the list as it was, with the new company in it.
            var orgs = _orgList.orgs;
            _orgList.LoadOrgsTable();
            if (_orgList.orgs == null)
                _orgList.orgs = orgs;
            InitSystemOrgsCombobox();
            // Clearing the fields prepares the form for the next entry; in a bulk run the next row
            // fills them again.
            bmpNew_Click(sender, e);
            tabControl.SelectedIndex = 0;
        }

        private static string LicenseFilePath
        {
            get
            {
                // The license file lives in the common application data folder for this company
                // and product, and its file name comes from settings.
                var commonApplicationData = new CommonApplicationData(Application.CompanyName, Application.ProductName);
                return Path.Combine(commonApplicationData.ApplicationFolderPath, Properties.Settings.Default.LICENSE_FILE);
            }
        }

        private static License.LicenseData ReadLicense()
        {
            // An empty LicenseData is returned when the file is missing or cannot be deserialized;
            // only Licensee and LicenseKey are taken from the file.
            var licenseData = new License.LicenseData();

            var licenseFilePath = LicenseFilePath;

            if (File.Exists(licenseFilePath))
            {
                var licenseFile = new LicenseFile();
                using (var fileReader = new StreamReader(licenseFilePath))
                {
                    try
                    {
                        var fileSerializer = new XmlSerializer(licenseFile.GetType());
                        // XmlSerializer rebuilds the LicenseFile from the stream; if it returns
                        // null, the empty data above is kept.
                        licenseFile = (LicenseFile)fileSerializer.Deserialize(fileReader);
                        if (licenseFile != null)
                        {
                            licenseData.Licensee = licenseFile.Licensee;
                            licenseData.LicenseKey = licenseFile.LicenseKey;
                        }
                    }
                    catch (Exception)
                    {
                        // Reject any exceptions and return an empty license, which is 
                        // subsequently recognized as expired and therefore will prompt 
                        // activation
                        licenseData = new License.LicenseData();
                    }
                }
            }
            return licenseData;
        }

        private bool SaveLicense()
        {
            try
            {
                // The file is created or overwritten each time; a failure shows the error and
                // returns false, which makes Form1_Shown close the form.
                using (var fileWriter = new StreamWriter(LicenseFilePath))
                {
                    var licenseFile = new LicenseFile();
                    var fileSerializer = new XmlSerializer(licenseFile.GetType());
                    // Licensee is written only when ActiveOldMethod is set, and null otherwise;
                    // the key is always written.
                    licenseFile.Licensee = _licenseData.ActiveOldMethod ? _licenseData.Licensee : null;
                    licenseFile.LicenseKey = _licenseData.LicenseKey;
                    fileSerializer.Serialize(fileWriter, licenseFile);
                    return true;
                }
            }
            catch (Exception ex)
            {
                DisplayError(string.Format(Properties.Resources.MSG_LICENSE_SAVE_FAILED, Application.ProductName, ex.Message));
            }
            return false;
        }

        private DialogResult ExpiredLicensePrompt()
        {
            // Answering No returns No without opening the License dialog.
            var dResult = MessageBox.Show(string.Format(Properties.Resources.MSG_LICENSE_EXPIRED, Application.ProductName),
                                          Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dResult == DialogResult.No)
            {
                return dResult;
            }
            var license = new License(_licenseData);
            // Any result from the License dialog other than Cancel is reported as Yes, which
            // callers then follow with SaveLicense.
            return license.ShowDialog(Owner) == DialogResult.Cancel ? DialogResult.No : DialogResult.Yes;
        }

        private DialogResult ExpiringLicensePrompt(int iDaysToExpire)
        {
            string sMessage;
            // Picks the wording by days left: 0 gives the expires-today text, 1 the one-day text,
            // and for example 12 the about-to-expire text with 12 filled in.
            switch (iDaysToExpire)
            {
                case 0:
                    sMessage = string.Format(Properties.Resources.MSG_LICENSE_EXPIRES_TODAY, Application.ProductName);
                    break;
                case 1:
                    sMessage = string.Format(Properties.Resources.MSG_LICENSE_EXPIRES_IN_ONE_DAY, Application.ProductName, iDaysToExpire);
                    break;
                default:
                    sMessage = string.Format(Properties.Resources.MSG_LICENSE_ABOUT_TO_EXPIRE, Application.ProductName, iDaysToExpire);
                    break;
            }
            // Same flow as ExpiredLicensePrompt: No skips the dialog, and a cancelled dialog also
            // becomes No.
            var dResult = MessageBox.Show(sMessage, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dResult == DialogResult.No)
            {
                return dResult;
            }
            var license = new License(_licenseData);
            return license.ShowDialog(Owner) == DialogResult.Cancel ? DialogResult.No : DialogResult.Yes;
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Each check below closes the form and returns on failure, so the later steps can
            // assume the earlier ones passed.
            var accpacConfig = AccpacConfig.GetInstance();

            if (!accpacConfig.IsInstalled)
            {
                DisplayError(Properties.Resources.MSG_ACCPAC_NOT_INSTALLED);
                Close();
                return;
            }

            if (!accpacConfig.CanAccessSharedDataDirectory)
            {
                DisplayError("You do not have access to the Sage 300 shared data folder.");
                Close();
                return;
            }
            
            if (!RunningAsAdministrator)
            {
                DisplayError(string.Format(Properties.Resources.MSG_RUN_AS_ADMINISTRATOR, Text, Application.ProductName));
                Close();
                return;
            }

            // The license is read only after the install and rights checks, so _licenseData is set
            // from here on.
            _licenseData = ReadLicense();

            #region Validate Licensing

            // The form stays in this loop until the license reports activated; cancelling the
            // dialog or a failed save closes the form.
            while (!_licenseData.Activated())
            {
                var license = new License(_licenseData);
                if (license.ShowDialog(Owner) == DialogResult.Cancel)
                {
                   //The user may not want to activate,
                   Close();
                   return;
                }
                if (!SaveLicense())
                {
                    Close();
                    return;
                }
            }

            // Filled by Expired's out parameter when the grace-period check runs; otherwise it
            // stays 0.
            var iDaysToExpire = 0;
            // An already expired license must be extended: the prompt repeats until Expired(0) is
            // false, and answering No or a failed save closes the form.
            if (_licenseData.Expired(0))
            {
                while (_licenseData.Expired(0))
                {
                    if (ExpiredLicensePrompt() != DialogResult.Yes || !SaveLicense())
                    {
                        //The user may not want to extend the license, or an attempt 
                        //to save the modified license may have failed
                        Close();
                        return;
                    }
                }
            }
            else if (_licenseData.Expired(LICENSE_GRACE_PERIOD, out iDaysToExpire))
            {
                // Within the grace period the prompt is shown once. Answering No continues with
                // the current license; answering Yes followed by a failed save closes the form.
                if ((_licenseData.Expired(0) ? ExpiredLicensePrompt() : ExpiringLicensePrompt(iDaysToExpire)) ==
                    DialogResult.Yes && !SaveLicense())
                {
                    //An attempt to save the modified license failed
                    Close();
                    return;
                }

                // If the license is expired after that prompt, the same must-extend loop as above
                // applies.
                if (_licenseData.Expired(0)) //license has expired
                {
                    do
                    {
                        if (ExpiredLicensePrompt() != DialogResult.Yes || !SaveLicense())
                        {
                            //The user may not want to extend the license, or an attempt 
                            //to save the modified license may have failed
                            Close();
                            return;
                        }
                    } while (_licenseData.Expired(0));
                }
            }

            // show extended create button only to the software maker with serial number 000000
            btnExtendedCreate.Visible =
                (_licenseData.Licensee.Equals(LansaTraSoftwareInc,
                                              StringComparison.InvariantCultureIgnoreCase) ||
                 _accpacConfig.ClientName.Equals(LansaTraSoftwareInc,
                                                 StringComparison.InvariantCultureIgnoreCase)) &&
                _licenseData.SerialNumber.Equals("000000", StringComparison.InvariantCultureIgnoreCase);

            #endregion
            
            // see if vault is available and open (if vault is supported, OrgList will fail)
            if (_accpacConfig.SupportsEnhancedSecurity && _accpacConfig.VaultInformation == null)
            {
                // Enhanced security without vault information means the org list cannot be read,
                // so the form closes.
                DisplayError(Properties.Resources.MSG_ORGS_TABLE_ERROR);
                Close();
                return;
            }

            // The dialog is prefilled with the vault server when there is one, otherwise the last
            // server name, plus the last login and the stored password passed through
            // TripleDES.Decrypt.
            var connectDlg = new ConnectDlg {
                ServerName = _accpacConfig.VaultInformation == null ? Properties.Settings.Default.LAST_SERVER_NAME : _accpacConfig.VaultInformation.ServerName,
                LoginID = Properties.Settings.Default.LAST_LOGINID,
                LoginPW = TripleDES.Decrypt(Properties.Settings.Default.LAST_PASSWORD)
            };
            var res = connectDlg.ShowDialog(this);
            // Repaints the form after the modal dialog closes.
            Refresh();
            if (res == DialogResult.Cancel)
            {
                Logger.LogDebug("User canceled connect to server.");
                Close();
                return;
            }

            // Builds VaultSettings and loads the org list; with vault information, the settings
            // are set only if both access probes pass.
            SetVaultConnectionInfo(connectDlg.LoginID, connectDlg.LoginPW);

            // A null org list after loading means the vault could not be read with the given
            // login.
            if (_accpacConfig.SupportsEnhancedSecurity && _orgList.orgs == null)
            {
                Logger.LogDebug("Vault could not be accessed.");
                DisplayError("You are using a version of Sage 300 that supports Enhanced Security and the Sage 300 Vault could not be accessed on " + _accpacConfig.VaultInformation.ServerName + ". Access to the Sage 300 Vault must be obtained before you can use " + Text + ".");
                Close();
                return;
            }

            // An empty combo means no system org sits on the resolved server, so there is nothing
            // to copy from and the form closes.
            InitSystemOrgsCombobox();
            if (cboSystemOrgs.Items.Count == 0)
            {
                DisplayError(string.Format(Properties.Resources.MSG_NO_SYSTEM_ORGS, Text));
                Close();
                return;
            }

            // Enable User Name and Authentication fields
            EnableAuthenticationFields();

            txtOrgID.Focus();
        }

        private void EnableAuthenticationFields()
        {
            // Does nothing until the combo text names a loaded org; otherwise the server login is
            // locked to the vault credentials.
            if (!_orgList.orgs.Any(o => o.OrgID.Equals(cboSystemOrgs.Text)))
            {
                return;
            }

            // Forcing server authentication with the vault login and password means
            // GetConnectionString uses the same credentials that loaded the orgs.
            cboAuthentication.Text = Properties.Resources.AUTHENTICATE_SERVER;
            cboUserName.Text = _orgList.VaultSettings.LoginID;
            txtPassword.Text = _orgList.VaultSettings.LoginPW;
            cboAuthentication.Enabled = false;
            cboUserName.Enabled = false;
            txtPassword.Enabled = false;
        }

        private void cboAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of authentication is immediately set back by EnableAuthenticationFields
            // whenever a system org is selected.
            EnableAuthenticationFields();
        }

        /// <summary>
        /// SQL Server authentication - uses stored sql logins
        /// </summary>
        private string SqlAuthenticationConnectionString
        {
            get
            {
                // No initial catalog is set, so the connection opens in the login's default
                // database until ChangeDatabase is called in CreateMssqldb.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.UserID = cboUserName.Text;
                builder.Password = txtPassword.Text;
                builder.DataSource = txtServerName.Text;
                return builder.ConnectionString;
            }
        }

        /// <summary>
        /// Windows Authentication (not necessarily Windows Authenticated, just what we call it)
        /// </summary>
        private string WindowsAuthenticationConnectionString
        {
            get
            {
                // Uses the Windows account running the process together with the server name shown
                // on the Advanced tab.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.IntegratedSecurity = true;
                builder.DataSource = txtServerName.Text;
                return builder.ConnectionString;
            }
        }

        private string GetConnectionString()
        {
            // The comparison ignores case; any text other than the server resource string selects
            // integrated security.
            return cboAuthentication.Text.Equals(Properties.Resources.AUTHENTICATE_SERVER, StringComparison.CurrentCultureIgnoreCase)
                       ? SqlAuthenticationConnectionString
                       : WindowsAuthenticationConnectionString;
        }

        private void InitSystemOrgsCombobox()
        {
            // The current selection is saved before clearing so it can be restored. For example,
            // with B selected and A, B, C reloaded, index becomes 1; if B is gone, index stays 0.
            var sysOrgID = cboSystemOrgs.Text;
            var index = 0;

            cboSystemOrgs.Items.Clear();

            foreach (var org in _orgList.orgs)
            {
                // Only SYSTEM orgs whose server equals the vault's resolved server name, ignoring
                // case, are listed.
                if (org.OrgType == AccpacOrgType.SYSTEM && org.ServerName.Equals(_orgList.VaultSettings.ResolvedServerName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (sysOrgID.Equals(org.OrgID))
                    {
                        index = cboSystemOrgs.Items.Count;
                    }
                    cboSystemOrgs.Items.Add(org.OrgID);
                }
            }
            if (cboSystemOrgs.Items.Count > 0)
            {
                // Setting SelectedIndex after the clear raises SelectedIndexChanged, which fills
                // the description and server fields.
                cboSystemOrgs.SelectedIndex = index;
            }
            // With a single system org there is no choice to make, so the combo is disabled.
            cboSystemOrgs.Enabled = cboSystemOrgs.Items.Count > 1;
        }

        private void txtOrgID_Leave(object sender, EventArgs e)
        {
            // Every time focus leaves the ID box, the description and database fields are
            // overwritten with the ID.
            txtOrgDescription.Text = txtOrgID.Text;
            txtDatabase.Text = txtOrgID.Text;
        }

        private void bmpNew_Click(object sender, EventArgs e)
        {
            // Also called after each create and at the end of a bulk run, not only on the picture
            // click.
            txtOrgID.Text = string.Empty;
            txtOrgDescription.Text = string.Empty;
            txtDatabase.Text = string.Empty;
            txtOrgID.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // All Close menu items route here, so closing behaves the same from the menu and from
            // the button.
            btnClose_Click(sender, e);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var aboutBox = new AboutBox();
            aboutBox.ShowDialog();
        }

        private void lansaTraSoftwareIncHomePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The URL comes from settings and is opened through the shell; a Win32Exception
                // means no handler could open it.
                Process.Start(Properties.Settings.Default.URLLansaTra);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                DisplayError(string.Format(Properties.Resources.MSG_CANNOT_LAUNCH_WEB_PAGE,
                                           lansaTraSoftwareIncHomePageToolStripMenuItem.Text));
            }
            catch (Exception ex)
            {
                DisplayException(ex);
            }
        }

        private void userGuideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The guide path is resolved relative to the executable; a Win32Exception when opening
            // it shows the message about the reader not being installed.
            var filePath = Path.Combine(Application.StartupPath, Properties.Settings.Default.PathUserGuide);
            if (File.Exists(filePath))
            {
                try
                {
                    Process.Start(filePath);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    DisplayError(string.Format(Properties.Resources.MSG_ADOBE_ACROBAT_NOT_INSTALLED,
                                               userGuideToolStripMenuItem.Text));
                }
                catch (Exception ex)
                {
                    DisplayException(ex);
                }
            }
            else
            {
                DisplayError(string.Format(Properties.Resources.MSG_FILE_DOES_NOT_EXIST, filePath));
            }
        }

        private void ChangeTabColor(object sender, DrawItemEventArgs e)
        {
            // The tabs are owner drawn: a transparent fill and a black title centered in the
            // bounds moved down 3 pixels, so a 20-pixel-high tab draws its text in a 17-pixel
            // rectangle starting 3 pixels lower.
            Brush brush = new SolidBrush(Color.Transparent);
            Brush textbrush = new SolidBrush(Color.Black);
            var sTitle = tabControl.TabPages[e.Index].Text;
            var sf = new StringFormat {Alignment = StringAlignment.Center};

            e.Graphics.FillRectangle(brush, e.Bounds);
            var r = e.Bounds;
            r = new Rectangle(r.X, r.Y + 3, r.Width, r.Height - 3);
            e.Graphics.DrawString(sTitle, e.Font, textbrush, r, sf);
            // The brushes and format are created on every draw and disposed here.
            sf.Dispose();
            brush.Dispose();
            textbrush.Dispose();
        }

        private void bmpNew_MouseEnter(object sender, EventArgs e)
        {
            // Swaps the image on hover; MouseLeave restores the other image.
            bmpNew.Image = Properties.Resources.NewDown;
        }

        private void bmpNew_MouseLeave(object sender, EventArgs e)
        {
            bmpNew.Image = Properties.Resources.NewUp;
        }

        private void cboSystemOrgs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Single requires exactly one loaded org with the selected ID; the description, server
            // name and server type are then copied from that org.
            var org = _orgList.orgs.Single(o => o.OrgID.Equals(cboSystemOrgs.Text));

            txtSystemDescription.Text = org.Description;
            txtServerName.Text = org.ServerName;
            txtServerType.Text = org.ServerType;

            EnableAuthenticationFields();
        }

        private void licenseeInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var license = new License(_licenseData);
            // The license is saved only when the dialog returns OK; the button visibility is then
            // recomputed from the licensee and serial number.
            if (license.ShowDialog(Owner) == DialogResult.OK)
            {
                SaveLicense();
            }

            btnExtendedCreate.Visible = _licenseData.Licensee.Equals(LansaTraSoftwareInc,
                                                                     StringComparison.InvariantCultureIgnoreCase) &&
                _licenseData.SerialNumber.Equals("000000", StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region General Helpers

        public static void DisplayMessage(string message)
        {
            // The information and error helpers are static so the static members, such as
            // GetDbScript, can report problems.
            MessageBox.Show(message, Properties.Resources.MSG_TITLE_INFORMATION, MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        public static void DisplayError(string error)
        {
            MessageBox.Show(error, Properties.Resources.MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayException(Exception ex)
        {
            // The exception's Source is used as the dialog title.
            MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Assembly Attribute Accessors

        private static string AssemblyProduct
        {
            get
            {
                // Returns the product attribute of the running assembly, or an empty string when
                // it has none; the constructor uses it as the form title.
                var attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(System.Reflection.AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((System.Reflection.AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        #endregion

        private void btnExtendedCreate_Click(object sender, EventArgs e)
        {
            // The org count before the run is the baseline for the totals: the number created is
            // measured as growth of the org list.
            var iOrgs = _orgList.orgs.Count;
            var iCreated = 0;
            var iExisting = 0;

            OpenFileDialog1.FileName = _spreadSheet;
            OpenFileDialog1.Filter = Properties.Resources.EXCEL_FILE_FILTER;
            OpenFileDialog1.DefaultExt = "xlsx";
            OpenFileDialog1.CheckFileExists = true;
            // Cancelling the dialog leaves _spreadSheet unchanged and does nothing else.
            if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
            {
                _spreadSheet = OpenFileDialog1.FileName;
            }
            else
            {
                return;
            }
            
            OleDbConnection objConn = null;
            OleDbDataReader objRecords = null;
            try
            {
                _bExtendedCreate = true;

                // The connection string template is picked by extension (".xlsx", compared in
                // lower case, or otherwise the xls template) and its {0} is filled with the file
                // path.
                var sConnectionString = string.Format(Path.GetExtension(_spreadSheet).ToLower() == ".xlsx" ? Properties.Settings.Default.CONNECTION_STRING_XLSX : Properties.Settings.Default.CONNECTION_STRING_XLS, _spreadSheet);
                objConn = new OleDbConnection { ConnectionString = sConnectionString };
                objConn.Open();

                //get list of sheets
                var arSheets = ExcelSheetNames(objConn);
                // A zero-row schema table gives an empty array, not null, and then reading
                // arSheets[0] below throws; the catch shows that error.
                if (arSheets == null)
                {
                    throw new Exception("No sheets defined in " + OpenFileDialog1.FileName);
                }

                // Reads the first sheet the schema lists, skipping rows whose Database ID equals
                // the empty-string parameter.
                var cmd = new OleDbCommand { CommandText = "SELECT * FROM [" + arSheets[0] + "] WHERE [Database ID]<>?", Connection = objConn };
                cmd.Parameters.AddWithValue("@p1", string.Empty);

                objRecords = cmd.ExecuteReader();
                while (objRecords !=null && objRecords.Read())
                {
                    // The sheet must have Database ID, System Database ID, Description and
                    // Database columns; a missing column throws and ends the run through the
                    // catch.
                    var sOrgID = objRecords["Database ID"].ToString().Trim().ToUpper();
                    var sSysDBID = objRecords["System Database ID"].ToString().Trim().ToUpper();
                    // A row that names itself as its own system database is counted as a system
                    // database and skipped.
                    if(sOrgID.Equals(sSysDBID))
                    {
                      iExisting += 1;
                      continue;
                    }
                    var sDesc = objRecords["Description"].ToString().Trim();
                    var sDB = objRecords["Database"].ToString().Trim().ToUpper();

                    // iCreated counts attempted rows, not successes. A description longer than 60
                    // characters (the text box MaxLength) is cut to 60, and an empty description
                    // or database name falls back to the ID.
                    iCreated += 1;
                    if (sDesc.Length > txtOrgDescription.MaxLength) sDesc = sDesc.Substring(0, txtOrgDescription.MaxLength);
                    if (sDesc.Length == 0) sDesc = sOrgID;
                    if (sDB.Length == 0) sDB = sOrgID;

                    txtOrgID.Text = sOrgID;
                    txtOrgDescription.Text = sDesc;
                    txtDatabase.Text = sDB;

                    // A create is attempted only when the ID is new and the system ID is loaded;
                    // other rows still count in iCreated and appear in the not-created total.
                    if (!_orgList.orgs.Any(o => o.OrgID.Equals(sOrgID)) && _orgList.orgs.Any(o => o.OrgID.Equals(sSysDBID)))
                    {
                        cboSystemOrgs.Text = sSysDBID;
                        // Processes pending window messages so the form updates between rows.
                        Application.DoEvents();
                        // Goes through the same validation, creation, org reload and field
                        // clearing as a real button click.
                        btnCreate_Click(new object(), EventArgs.Empty);
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                DisplayError(ex.Message);
                return;
            }
            finally
            {
                // The workbook is released whatever the outcome. The flag is reset here so single
                // creates show their success message again. The form fields are also cleared.
                if (objRecords != null) objRecords.Close();
                if (objConn != null) objConn.Close();
                _bExtendedCreate = false;
                bmpNew_Click(new object(), EventArgs.Empty);
                // Success is judged by growth of the org list. Starting from 10 orgs with 3 rows
                // attempted, 13 orgs afterwards means all were created, while 12 reports 2 created
                // and 1 not created.
                if(iOrgs + iCreated == _orgList.orgs.Count && iCreated > 0)
                {
                    DisplayMessage(iExisting == 0 ? "All company databases in " + _spreadSheet + " created successfully." :
                                                    string.Format("All company databases in {0} created successfully. There were {1} system database(s) which were not created.", _spreadSheet, iExisting));
                }
                else
                {
                    if (iCreated > 0)
                    {
                      DisplayMessage(string.Format("There were {0} company database(s) in {1} created successfully. There were {2} company database(s) not created. There were {3} system database(s) which were not created.", _orgList.orgs.Count - iOrgs, _spreadSheet, iOrgs + iCreated - _orgList.orgs.Count, iExisting));
                    }
                    else
                    {
                      DisplayMessage(string.Format("There were no company databases in {0} created. . There were {1} system database(s) which were not created.", _spreadSheet, iExisting));
                    }
                }
            }
        }

        private string[] ExcelSheetNames(OleDbConnection objConn)
        {
            DataTable dt = null;

            try
            {
                // Get the data table containing the schema
                dt = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dt == null)
                {
                    return null;
                }

                // Returns each schema row's TABLE_NAME in schema order, or null when there is no
                // schema table or any exception occurs.
                var arSheets = new string[dt.Rows.Count];
                int i = 0;
                foreach (DataRow row in dt.Rows)
                {
                    arSheets[i] = row["TABLE_NAME"].ToString();
                    i++;
                }
                return arSheets;
            }
            catch(Exception)
            {
                return null;
            }
            finally
            {
                // Clean up.
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }

        private void SetVaultConnectionInfo(string sLoginId, string sLoginPassword)
        {
            // With vault information, VaultSettings is replaced only when both the vault and store
            // probes pass; otherwise the previous settings stay.
            if (_accpacConfig.VaultInformation != null)
            {
                if (TestVaultDBAccess(sLoginId, sLoginPassword) && TestStoreDBAccess(sLoginId, sLoginPassword))
                {
                    _orgList.VaultSettings = new VaultConnectionSettings
                                 {
                                     ServerName = _accpacConfig.VaultInformation.ServerName,
                                     ResolvedServerName = SqlLib.ResolveServerName(_accpacConfig.VaultInformation.ServerName, sLoginId, sLoginPassword),
                                     StoreDatabaseName = _accpacConfig.VaultInformation.StoreDatabaseName,
                                     VaultDatabaseName = _accpacConfig.VaultInformation.VaultDatabaseName,
                                     LoginID = sLoginId,
                                     LoginPW = sLoginPassword
                                 };
                }
            }
            else
            {
                // Without vault information, the last server name from settings is used and the
                // store and vault database names are empty.
                _orgList.VaultSettings = new VaultConnectionSettings
                             {
                                 ServerName = Properties.Settings.Default.LAST_SERVER_NAME,
                                 ResolvedServerName = SqlLib.ResolveServerName(Properties.Settings.Default.LAST_SERVER_NAME, sLoginId, sLoginPassword),
                                 StoreDatabaseName = string.Empty,
                                 VaultDatabaseName = string.Empty,
                                 LoginID = sLoginId,
                                 LoginPW = sLoginPassword
                             };
            }
            // The org list is loaded in both cases, with whatever VaultSettings is current.
            _orgList.LoadOrgsTable();
        }

        private bool TestVaultDBAccess(string loginID, string loginPW)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                // Checks that the login can read and write the org table: it counts rows, then
                // inserts, updates and deletes a dummy row inside one transaction.
                conn = SqlLib.Connect(_accpacConfig.VaultInformation.ServerName, loginID, loginPW, _accpacConfig.VaultInformation.VaultDatabaseName);
                trans = conn.BeginTransaction();
                var cmd = conn.CreateCommand();
                cmd.Transaction = trans;

                cmd.CommandText = "select count(*) from [V_ORGS]";
                cmd.ExecuteScalar();

                cmd.CommandText = "insert into [V_ORGS] ([ORGID],[DATABASE],[SIGNONID],[SIGNONPW]) values ('XXXYYY','DSN..DB','ID',0x010101)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "update [V_ORGS] set [DATABASE]='.SERVER.DB' where [ORGID]='XXXYYY'";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from [V_ORGS] where [ORGID]='XXXYYY'";
                cmd.ExecuteNonQuery();

                // The rollback discards every change; trans is nulled so the finally does not roll
                // back a second time.
                trans.Rollback();
                trans = null;

                return true;
            }
            catch
            {
                // Any failure, including failing to connect, reports no access; the finally rolls
                // back an open transaction and closes the connection.
                return false;
            }
            finally
            {
                if (trans != null) trans.Rollback();
                if (conn != null) conn.Close();
            }
        }

        private bool TestStoreDBAccess(string loginID, string loginPW)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                // Same probe as TestVaultDBAccess, run against the store database's org table.
                conn = SqlLib.Connect(_accpacConfig.VaultInformation.ServerName, loginID, loginPW, _accpacConfig.VaultInformation.StoreDatabaseName);
                trans = conn.BeginTransaction();
                var cmd = conn.CreateCommand();
                cmd.Transaction = trans;

                cmd.CommandText = "select count(*) from [S_ORGS]";
                cmd.ExecuteScalar();

                cmd.CommandText = "insert into [S_ORGS] ([ORGID],[DESC],[TYPE],[SYSORGID],[STATUS],[LOGGING]) values ('XXXYYY','dummy',1,'SAMSYS',0,0)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "update [S_ORGS] set [DESC]='xxxx' where [ORGID]='XXXYYY'";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from [S_ORGS] where [ORGID]='XXXYYY'";
                cmd.ExecuteNonQuery();

                // As above, the rollback means the dummy row never persists.
                trans.Rollback();
                trans = null;

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (trans != null) trans.Rollback();
                if (conn != null) conn.Close();
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // ApplicationSettingsBase.Upgrade copies in settings saved under an earlier
            // application version; clearing UpgradeRequired and saving makes this happen once.
            if (Properties.Settings.Default.UpgradeRequired)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }
        }

        private void checkForProductUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The update check is given the helper's build date.
            var updater = new CheckForUpdates(Helper.BuildDate);
            updater.ShowDialog();
        }
    }
}
