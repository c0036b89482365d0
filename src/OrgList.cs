/*
 * Keeps one shared, cached list of Sage 300 org records and writes org changes to whichever
 * backing store the installed product uses. When enhanced security is supported, that store is the
 * store and vault SQL databases reached through VaultSettings; otherwise it is the older org table
 * behind AccpacOrgs. LoadOrgsTable must run before lookups, deletes or updates, because those work
 * against the cached list. Insert and delete keep the cache in step with the store, and update
 * writes through without touching it. Server names are normalised as orgs load, so that
 * SqlLib.PatchOrgInfo can match them case-insensitively against the host\instance names that SMO
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;

using LansaTra.AccpacAPI;

namespace CreateCompany
{
    /// <summary>
    /// Process-wide singleton; the private constructor forces callers through GetInstance.
    /// </summary>
    sealed class OrgList
    {
        /// <summary>
        /// Lock object for the second null check in GetInstance, so only one thread ever constructs
        /// the instance.
        /// </summary>
        private static object syncRoot = new Object();
        /// <summary>
        /// Volatile so the unlocked first null check sees a fully assigned reference written by
        /// another thread.
        /// </summary>
        private static volatile OrgList instance;
        /// <summary>
        /// Read once per instance; IsInstalled and SupportsEnhancedSecurity are checked again on
        /// every public call.
        /// </summary>
        private AccpacConfig _AccpacConfig = AccpacConfig.GetInstance();

        /// <summary>
        /// Maps a raw server name to its resolved form. Only successful resolutions are stored, so
        /// a name that failed to resolve is tried again on the next load.
        /// </summary>
        private Dictionary<string, string> _ResolvedServers = new Dictionary<string, string>();

        /// <summary>
        /// When null under enhanced security, the secure store is never touched: loads stay empty,
        /// insert and delete return 0, and UpdateOrgs returns false.
        /// </summary>
        public VaultConnectionSettings VaultSettings { get; set; } = null;

        /// <summary>
        /// Replaced as a whole by LoadOrgsTable and can be null after a failed vault read, which
        /// SqlLib.PatchOrgInfo checks before looping.
        /// </summary>
        public List<AccpacOrg> orgs;

        private OrgList()
        {

        }

        /// <summary>
        /// The list is created inside the lock together with the instance, so a caller never sees
        /// orgs as null before the first load.
        /// </summary>
        internal static OrgList GetInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new OrgList();
                        instance.orgs = new List<AccpacOrg>();
                    }
                }
            }
            return instance;
        }

        internal AccpacOrg LookupOrg(string orgId)
        {
            // Exact, case-sensitive match; returns null when absent. Vault-loaded IDs have
            // trailing spaces trimmed, so the caller's ID must be trimmed too.
            return orgs.FirstOrDefault(o => o.OrgID == orgId);
        }
        
        /// <summary>
        /// Rebuilds the list from scratch on every call. If the product is not installed, or the
        /// secure store is supported but VaultSettings is unset, the list stays empty. If the secure
        /// store cannot be read, the list is null.
        /// </summary>
        internal void LoadOrgsTable()
        {
            // Reset before any early return so a later failure never leaves stale entries from a
            // previous load.
            orgs = new List<AccpacOrg>();

            if (!_AccpacConfig.IsInstalled)
                return;

            Dictionary<string, AccpacOrg> orgList = null;

            if (_AccpacConfig.SupportsEnhancedSecurity)
            {
                if (VaultSettings != null)
                {
                    orgList = GetVaultOrgs();
                    // Form1_Shown takes a null list as the sign that the vault could not be read.
                    if (orgList == null)
                        orgs = null;
                }
            }
            else
            {
                orgList = AccpacOrgs.GetOrgs();
            }

            if (orgList != null)
            {
                foreach (var org in orgList.Values)
                {
                    // Example: a stored "(local)_SQLEXPRESS" becomes the machine's host name
                    // followed by "\SQLEXPRESS".
                    org.ServerName = ResolveServerName(org.ServerName);
                    orgs.Add(org);
                }
            }
        }

        /// <summary>
        /// Reads org entries from the secure store by joining the store's S_ORGS with the vault's
        /// V_ORGS on ORGID. An org with a row in only one of the two tables is not returned. Any
        /// failure returns null, so a list read only in part is never used.
        /// </summary>
        private Dictionary<string, AccpacOrg> GetVaultOrgs()
        {
            Dictionary<string, AccpacOrg> orgList = new Dictionary<string, AccpacOrg>();

            SqlConnection conn = null;
            SqlDataReader reader = null;
            
            try
            {
                conn = SqlLib.Connect(VaultSettings.ServerName, VaultSettings.LoginID, VaultSettings.LoginPW, VaultSettings.VaultDatabaseName);
                var command = conn.CreateCommand();
                // Command will join the S_ORGS table from the Store database and the V_ORGS table from the Security/vault database.
                command.CommandText = "SELECT " +
                                      "sorgs.[ORGID]" +
                                      ", sorgs.[DESC]" +
                                      ", sorgs.[TYPE]" +
                                      ", sorgs.[SYSORGID]" +
                                      ", sorgs.[STATUS]" +
                                      ", vorgs.[DATABASE]" +
                                      ", vorgs.[SIGNONID]" +
                                      ", vorgs.[SIGNONPW]" +
                                      " FROM [" + VaultSettings.StoreDatabaseName + "]..[S_ORGS] sorgs" +
                                      " JOIN [" + VaultSettings.VaultDatabaseName + "]..[V_ORGS] vorgs on vorgs.[ORGID]=sorgs.[ORGID]";
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var org = new AccpacOrg();

                    // DriverID is set before the unpack call below because
                    // UnpackDatabaseSpecification receives it to split the specification.
                    org.DriverID = 2; // sqloledb
                    org.IsSecurityEnabled = true;
                    org.SecLevel = 1; // Low

                    // Trailing spaces are trimmed so IDs and names compare equal to trimmed values
                    // elsewhere.
                    org.OrgID = reader.GetString(0).TrimEnd();
                    org.Description = reader.GetString(1).TrimEnd();
                    // TYPE and STATUS are smallint columns. GetInt16 throws on any other column
                    // type, and that ends the whole read through the catch below.
                    org.OrgType = (AccpacOrgType)reader.GetInt16(2);
                    org.SystemOrgID = reader.GetString(3).TrimEnd();
                    org.Status = (UInt16)reader.GetInt16(4);

                    org.DatabaseSpecification = reader.GetString(5).TrimEnd();
                    AccpacOrgs.UnpackDatabaseSpecification(org.DatabaseSpecification, org.DriverID, out org.DSN, out org.ServerName, out org.DatabaseName);

                    org.SignonID = reader.GetString(6).TrimEnd();
                    // The cast throws when the column holds DBNull, and that fails the whole read
                    // through the catch.
                    org.SignonPW = (byte[])reader[7];

                    // Dictionary.Add throws on a duplicate ORGID, which fails the whole read.
                    orgList.Add(org.OrgID, org);
                }
                // Cleared so the finally block does not close the reader a second time.
                reader.Close(); reader = null;
            }
            catch { orgList = null; }
            finally
            {
                if (reader != null) reader.Close();
                if (conn != null) conn.Close();
            }
            return orgList;
        }

        internal int DeleteOrgRecord(string orgId)
        {
            // Returning 0 when the product is missing or the ID is blank gives the same code as a
            // real success.
            int rc = 0;

            if (!_AccpacConfig.IsInstalled)
                return rc;

            if (string.IsNullOrWhiteSpace(orgId))
                return rc;

            AccpacOrg org = LookupOrg(orgId);

            // 51 means the org is not in the cached list, so LoadOrgsTable must have run first.
            if (org == null)
                return 51;

            if (_AccpacConfig.SupportsEnhancedSecurity)
            {
                /// Sage 300 2017 (or newer) solution:
                /// remove record from: [seclogin57]..[V_ORG], [sec129]..[S_ORGS]
                if (VaultSettings != null)
                {
                    // On failure the vault transaction has been rolled back and the cache is left
                    // unchanged.
                    if (!DeleteVaultOrg(orgId))
                    {
                        return 5;
                    }
                }
            }
            else
            {
                IntPtr sys = IntPtr.Zero;
                AccpacOrgs orgsTable = new AccpacOrgs();

                // Close runs only when Open succeeded; the Delete result becomes the return code.
                rc = orgsTable.Open(sys);
                if (rc == 0)
                {
                    rc = orgsTable.Delete(org);
                    orgsTable.Close();
                }
            }

            // The org leaves the cache only when the older table's Delete succeeded, or when the
            // vault delete succeeded or was skipped because VaultSettings is null.
            if (rc == 0)
                orgs.Remove(org);
            return rc;
        }

        private bool DeleteVaultOrg(string orgId)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                conn = SqlLib.Connect(VaultSettings.ServerName, VaultSettings.LoginID, VaultSettings.LoginPW, VaultSettings.VaultDatabaseName);
                // Both deletes share one transaction so store and vault rows disappear together or
                // not at all.
                trans = conn.BeginTransaction();

                var command = conn.CreateCommand();
                command.Transaction = trans;
                command.CommandText = "DELETE FROM [" + VaultSettings.StoreDatabaseName + "]..[S_ORGS]" +
                                      " WHERE [ORGID] = @orgid";
                // The parameter stays on the command and is reused by the second DELETE below.
                command.Parameters.AddWithValue("@orgid", orgId);
                command.ExecuteNonQuery();


                command.CommandText = "DELETE FROM [" + VaultSettings.VaultDatabaseName + "]..[V_ORGS]" +
                                      " WHERE [ORGID] = @orgid";
                command.ExecuteNonQuery();

                trans.Commit();
                trans = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to delete org '" + orgId + "' from the Sage 300 Vault/Store databases. Error = " + ex.Message);
                // Rollback runs only for a transaction that was begun and not committed.
                if (trans != null)
                    trans.Rollback();
                return false;
            }
            finally
            {
                // The connection is closed on every path, including after a rollback.
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Uses the same return codes as DeleteOrgRecord. The org is added to the cache only when
        /// rc is 0.
        /// </summary>
        internal int InsertOrgRecord(AccpacOrg org)
        {
            int rc = 0;

            if (!_AccpacConfig.IsInstalled)
                return rc;

            if (_AccpacConfig.SupportsEnhancedSecurity)
            {
                /// Sage 300 2017 (or newer) solution:
                /// insert record into: [seclogin57]..[V_ORG], [sec129]..[S_ORGS]
                if (VaultSettings != null)
                {
                    // 5 signals a vault insert failure, with both inserts rolled back.
                    if (!InsertVaultOrg(org))
                    {
                        return 5;
                    }
                }
            }
            else
            {
                IntPtr sys = IntPtr.Zero;
                AccpacOrgs orgsTable = new AccpacOrgs();

                rc = orgsTable.Open(sys);
                if (rc == 0)
                {
                    // The Insert result becomes the return code, and the org reaches the cache
                    // only when it is 0.
                    rc = orgsTable.Insert(org);
                    orgsTable.Close();
                }
            }
            // Add the ORG object to the OrgList collection.
            if (rc == 0)
                orgs.Add(org);

            return rc;
        }

        private bool InsertVaultOrg(AccpacOrg org)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                conn = SqlLib.Connect(VaultSettings.ServerName, VaultSettings.LoginID, VaultSettings.LoginPW, VaultSettings.VaultDatabaseName);
                trans = conn.BeginTransaction();

                var command = conn.CreateCommand();
                command.Transaction = trans;
                // STATUS and LOGGING are written as 0 whatever org.Status holds, and TYPE goes in
                // as a short, matching the GetInt16 read in GetVaultOrgs.
                command.CommandText = "INSERT INTO [" + VaultSettings.StoreDatabaseName + "]..[S_ORGS]" +
                                      " ([ORGID], [DESC], [TYPE], [SYSORGID], [STATUS], [LOGGING])" +
                                      " VALUES (@orgid, @desc, @type, @sysorgid, 0, 0)";
                // Cleared before each statement because the command object and its parameter
                // collection are reused.
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@orgid", org.OrgID);
                command.Parameters.AddWithValue("@desc", org.Description);
                command.Parameters.AddWithValue("@type", (short)org.OrgType);
                command.Parameters.AddWithValue("@sysorgid", org.SystemOrgID);
                command.ExecuteNonQuery();


                command.CommandText = "INSERT INTO [" + VaultSettings.VaultDatabaseName + "]..[V_ORGS]" +
                                      " ([ORGID], [DATABASE], [SIGNONID], [SIGNONPW])" +
                                      " VALUES (@orgid, @dbspec, @signonid, @signonpw)";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@orgid", org.OrgID);
                command.Parameters.AddWithValue("@dbspec", org.DatabaseSpecification);
                command.Parameters.AddWithValue("@signonid", org.SignonID);
                // The byte array is passed through AddWithValue, so SqlClient infers a binary
                // parameter.
                command.Parameters.AddWithValue("@signonpw", org.SignonPW);
                command.ExecuteNonQuery();

                trans.Commit();
                trans = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to insert org '" + org.OrgID + "' into the Sage 300 Vault/Store databases. Error = " + ex.Message);
                if (trans != null)
                    trans.Rollback();
                return false;
            }
            finally
            {
                if (conn != null) conn.Close();
            }
        }

        /// <summary>
        /// Returns false without attempting anything when the product is missing or the vault
        /// settings are unset under enhanced security.
        /// </summary>
        internal bool UpdateOrgs(List<AccpacOrg> updatedOrgs)
        {
            if (!_AccpacConfig.IsInstalled)
                return false;

            if (_AccpacConfig.SupportsEnhancedSecurity)
            {
                /// Sage 300 2017 (or newer) solution:
                /// update records in: [seclogin57]..[V_ORG], [sec129]..[S_ORGS]
                return (VaultSettings != null) ? UpdateOrgs_New(updatedOrgs) : false;
            }
            else
            {
                return UpdateOrgs_Old(updatedOrgs);
            }
        }

        /// <summary>
        /// Each org must already exist: Get runs before every Update. The first failure stops the
        /// loop, and updates already made stay in place.
        /// </summary>
        private bool UpdateOrgs_Old(List<AccpacOrg> updatedOrgs)
        {
            AccpacOrgs orgsTable = null;

            try
            {
                IntPtr sys = IntPtr.Zero;
                orgsTable = new AccpacOrgs();

                int rc = orgsTable.Open(sys);
                if (rc != 0)
                    return false;

                for (int n = 0; n < updatedOrgs.Count; n++)
                {
                    AccpacOrg org = updatedOrgs[n];
                    AccpacOrg orgExisting = new AccpacOrg();

                    // The fetched record in orgExisting is used only as an existence check and is
                    // then discarded.
                    rc = orgsTable.Get(org.OrgID, ref orgExisting);
                    if (rc != 0)
                    {
                        // Some sort of error...
                        return false;
                    }
                    else
                    {
                        rc = orgsTable.Update(org);
                        if (rc != 0)
                        {
                            // Some sort of error...
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (orgsTable != null)
                    orgsTable.Close();
            }

            return true;
        }

        /// <summary>
        /// Each org is updated in its own transaction, so a failed update leaves the others in
        /// place, and the result is false if any update failed. A connection failure reaches the
        /// caller as an exception.
        /// </summary>
        private bool UpdateOrgs_New(List<AccpacOrg> updatedOrgs)
        {
            SqlConnection conn = null;
            // Stays true for an empty list, since no update runs.
            bool bResult = true;

            try
            {
                conn = SqlLib.Connect(VaultSettings.ServerName, VaultSettings.LoginID, VaultSettings.LoginPW, VaultSettings.VaultDatabaseName);

                for (int i = 0; i < updatedOrgs.Count; i++)
                {
                    // The loop keeps going after a failure, so every org is attempted.
                    if (!UpdateVaultOrg(conn, updatedOrgs[i]))
                        bResult = false;
                }
            }
            finally
            {
                if (conn != null) conn.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Only V_ORGS is updated; the description, type and status in S_ORGS are left as they
        /// were. The connection belongs to the caller and is not closed here.
        /// </summary>
        private bool UpdateVaultOrg(SqlConnection conn, AccpacOrg org)
        {
            SqlTransaction trans = null;

            try
            {
                trans = conn.BeginTransaction();

                var command = conn.CreateCommand();
                command.Transaction = trans;
                command.CommandText = "UPDATE [" + VaultSettings.VaultDatabaseName + "]..[V_ORGS]" +
                                      " SET [DATABASE]=@dbspec, [SIGNONID]=@signonid, [SIGNONPW]=@signonpw" +
                                      " WHERE [ORGID] = @orgid";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@dbspec", org.DatabaseSpecification);
                command.Parameters.AddWithValue("@signonid", org.SignonID);
                command.Parameters.AddWithValue("@signonpw", org.SignonPW);
                // Parameters are named, so the order they are added in does not need to match the
                // SQL text.
                command.Parameters.AddWithValue("@orgid", org.OrgID);
                command.ExecuteNonQuery();

                trans.Commit();
                trans = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to update org '" + org.OrgID + "' in the Sage 300 Vault/Store databases. Error = " + ex.Message);
                if (trans != null)
                    trans.Rollback();
                return false;
            }
        }

        private string ResolveServerName(string serverName)
        {
            // The lookup uses the exact raw string, so names that differ only in case get separate
            // entries.
            if (_ResolvedServers.ContainsKey(serverName))
                return _ResolvedServers[serverName];

            try
            {
                // An underscore is tried before a backslash, so "SRV01\SQL2019" and
                // "SRV01_SQL2019" both split into host SRV01 and instance SQL2019. A host name
                // that itself contains an underscore is split there too.
                int index = serverName.IndexOf('_');
                if (index == -1)
                    index = serverName.IndexOf('\\');

                string host = null;
                string inst = null;

                if (index >= 0)
                {
                    host = serverName.Substring(0, index);
                    inst = serverName.Substring(index + 1);
                }
                else 
                {
                    host = serverName;
                }

                string srv = null;

                // Lower-casing makes the match case-insensitive, so "LocalHost" and "(LOCAL)" also
                // map to this machine's host name.
                if (host.ToLower() == "(local)" || host.ToLower() == "localhost")
                {
                    srv = Dns.GetHostName();
                }
                else if (IsValidIP4Address(host))
                {
                    // Reverse lookup; only the first label of the returned name is kept. For
                    // example, a lookup returning "db1.corp.local" yields "db1".
                    IPHostEntry e = Dns.GetHostEntry(host);
                    index = e.HostName.IndexOf('.');
                    if (index >= 0)
                    {
                        srv = e.HostName.Substring(0, index);
                    }
                    else
                    {
                        srv = e.HostName;
                    }
                }
                else
                {
                    // Any other host name is kept as given, without a DNS call.
                    srv = host;
                }

                string resolvedServerName = srv;
                // Rejoined with a backslash whichever separator the input used.
                if (inst != null)
                    resolvedServerName = resolvedServerName + "\\" + inst;

                // Safe to Add without a check because the key was tested at the top of the method.
                _ResolvedServers.Add(serverName, resolvedServerName);

                return resolvedServerName;
            }
            catch { }

            // Reached only when resolution threw, for example on a failed DNS lookup; the input
            // comes back unchanged and is not cached.
            return serverName;
        }

        private bool IsValidIP4Address(string ipAddress)
        {
            // Each octet is limited to 0–255, but the pattern is not anchored, so IsMatch is true
            // when an IPv4-shaped run appears anywhere between word boundaries in the string.
            string pattern = "\\b(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\b";
            Regex rx = new Regex(pattern);
            // A new Regex is built on every call; the result depends only on the input string.
            return rx.IsMatch(ipAddress);
        }
    }
}
