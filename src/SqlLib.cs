using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

using LansaTra.AccpacAPI;

namespace CreateCompany
{
    /// <summary>
    /// One SQL Server database as listed by GetDatabaseNames, with its accounting type and, when
    /// matched, its org entry.
    /// </summary>
    class DBInfo
    {
        public string dbName; // Name of the SQL Server database.
        public bool isAccpac; // Does the SQL database contain a Sage 300 compatible schema?

        public AccpacOrgType? orgType; // null = unknown type
        public string companyID; // Only retreived for C/O Companies.
        public string companyName; // Retreived for C/O Companies and also for system managers (from the DBLINKCMP table).

        public string orgID; // Org ID, if the database is mentioned in the Security Manager.
        public string orgDesc; // Only retreived for system manager orgs.

        public bool isSystem { get { return orgType == AccpacOrgType.System_Manager; } }
        public bool isCompany { get { return orgType == AccpacOrgType.Company_Online; } }
    }

    public class SchemaItem
    {
        public string dbName;	// Display in Database column.
        public string tableName; // Display in Table column.
        public string objType;  // Display in SQL Object Type column.
        public string objName;  // Display in SQL Object Name column.
        public string notes;    // Display in Notes column.
    }

    class SqlLib
    {
        /// <summary>
        /// Build a SQL Server .NET connection string.
        /// </summary>
        public static string BuildConnectionString(string serverName, string loginID, string loginPW, string databaseName)
        {
            SqlConnectionStringBuilder connstr = new SqlConnectionStringBuilder();

            connstr.DataSource = serverName;
            connstr.UserID = loginID;
            connstr.Password = loginPW;

            if (databaseName != null)
                connstr.InitialCatalog = databaseName;

            // MARS lets a command run while a reader on the same connection is still open.
            connstr.MultipleActiveResultSets = true;
            // The short timeout makes an unreachable server fail quickly in the UI instead of
            // blocking for the default 15 seconds.
            connstr.ConnectTimeout = 5; //5 seconds.

            return connstr.ConnectionString;
        }

        /// <summary>
        /// Connect to a SQL Server using the SqlClient library.
        /// </summary>
        public static SqlConnection Connect(string serverName, string loginID, string loginPW, string databaseID = null)
        {
            SqlConnection sqlconn = new SqlConnection(BuildConnectionString(serverName, loginID, loginPW, databaseID));
            sqlconn.Open();
            return sqlconn;
        }

        /// <summary>
        /// Disconnect from a SQL Server.
        /// </summary>
        public static void Disconnect(SqlConnection conn)
        {
            // Close it first.
            conn.Close();

            // Release the pooled connections that belong to this connection.
            SqlConnection.ClearPool(conn);
        }

        /// <summary>
        /// The connection is non-pooled and always disconnected in the finally block, so no server
        /// session outlives the call, even when listing fails.
        /// </summary>
        public static List<DBInfo> GetDatabaseNames(string serverName, string loginID, string loginPW)
        {
            var dbList = new List<DBInfo>();

            ServerConnection connection = null;

            try
            {
                // Specify that we are connecting to a SQL Server instance.
                connection = new ServerConnection(serverName);
                connection.LoginSecure = false;
                connection.Login = loginID;
                connection.Password = loginPW;

                connection.NonPooledConnection = true;

                // This is the method that does the heavy lifting.
                dbList = GetDatabaseNames(new Server(connection));
            }
            finally
            {
                if (connection != null)
                {
                    connection.Disconnect();
                    connection = null;
                }
            }

            return dbList;
        }

        public static List<DBInfo> GetDatabaseNames(Server srv)
        {
            List<DBInfo> dbList = new List<DBInfo>();

            string resolvedServerName = ResolveServerName(srv);

            // Get the database names, one at a time in alphabetical order.
            foreach (Database database in srv.Databases)
            {
                bool isAccessible = false;

                // On Azure SQL Database, IsAccessible alone is not relied on. Access also requires
                // ownership or membership in db_owner.
                if (srv.ServerType == DatabaseEngineType.SqlAzureDatabase)
                {
                    isAccessible = CanUserAcessDatabase(database, srv.ConnectionContext.Login);
                }
                else
                {
                    isAccessible = database.IsAccessible;
                }

                // Skip over the SQL Server system databases and databases that are not accessible to this user login.
                if (isAccessible && !database.IsSystemObject)
                {
                    var db = GetCompanyInfo(database);

                    if (db.isAccpac)
                    {
                        PatchOrgInfo(resolvedServerName, db);
                    }

                    dbList.Add(db);
                }
            }

            return dbList;
        }

        public static bool CanUserAcessDatabase(Database db, string userName)
        {
            try
            {
                // Checks db.UserName, not the userName argument. Any SMO error counts as no
                // access.
                return db.IsAccessible && (IsOwner(db, db.UserName) || IsMemberOfDbOwnerRole(db, db.UserName));
            }
            catch { return false; }
        }

        public static bool IsOwner(Database db, string userName)
        {
            return db.Owner.Equals(userName);
        }

        public static bool IsMemberOfDbOwnerRole(Database db, string userName)
        {
            bool isMemberOfRole = false;

            // Doubling single quotes keeps a name such as O'Brien from ending the SQL string
            // literal early.
            string safeUserName = (userName == null) ? null : userName.Replace("'", "''");

            string sql = string.Format("SELECT dp.name, usr.name " +
                                       " FROM sys.sysusers usr" +
                                       " JOIN sys.database_role_members rm ON usr.uid = rm.member_principal_id" +
                                       " JOIN sys.database_principals dp ON rm.role_principal_id = dp.principal_id" +
                                       " WHERE dp.name = 'db_owner' and usr.name = '{0}'", safeUserName);

            var dataSet = db.ExecuteWithResults(sql);

            // Exactly one matching row counts as membership. Zero rows, or duplicate rows, give
            // false.
            if ((dataSet.Tables.Count == 1) && (dataSet.Tables[0].Rows.Count == 1))
            {
                isMemberOfRole = true;
            }

            return isMemberOfRole;
        }

        private static DBInfo GetCompanyInfo(Database db)
        {
            DBInfo company = new DBInfo();

            company.dbName = db.Name.TrimEnd();
            company.isAccpac = false;
            company.orgType = null;

            // Databases that are offline, restoring or otherwise not Normal are never inspected
            // for tables. They are reported in a message box and listed as non-accounting.
            if ((db.Status & DatabaseStatus.Normal) != 0)
            {
                // DATADICT marks an accounting schema. CSCOM then marks a company database, and
                // CSSEC a system database.
                company.isAccpac = db.Tables.Contains("DATADICT");

                if (company.isAccpac)
                {
                    if (db.Tables.Contains("CSCOM"))
                    {
                        company.orgType = AccpacOrgType.Company_Online;

                        // Retrieve company ID and company name for C/O Companies.
                        // This SELECT statement will never fail, because we have already established that a CSCOM table exists, above.
                        // If the CSCOM table you've constructed doesn't have any records it is an indication that the database might be corrupt.
                        try
                        {
                            var dataSet = db.ExecuteWithResults("select ORGID, CONAME from CSCOM");

                            if (dataSet.Tables.Count == 1)
                            {
                                var dataTable = dataSet.Tables[0];
                                // The ID and name are filled in only when CSCOM holds exactly one
                                // row. An empty or multi-row table leaves both null.
                                if (dataTable.Rows.Count == 1)
                                {
                                    company.companyID = dataTable.Rows[0]["ORGID"].ToString().TrimEnd();
                                    company.companyName = dataTable.Rows[0]["CONAME"].ToString().TrimEnd();
                                }
                            }
                        }
                        catch { }
                    }
                    else if (db.Tables.Contains("CSSEC"))
                    {
                        company.orgType = AccpacOrgType.System_Manager;
                    }
                    else
                    {
                        company.orgType = null;	// NOT A Sage 300 compatible database.
                    }
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Database {0} is currently not accessible.", company.dbName), "Fast DBTools", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return company;
        }

        /// <summary>
        /// Copies org ID and description from the first cached org whose resolved server and
        /// database name match, case-insensitively. An orgType or company name already read from
        /// the database is not overwritten.
        /// </summary>
        private static void PatchOrgInfo(string serverName, DBInfo db)
        {
            OrgList orgList = OrgList.GetInstance();

            // In some cases we won't have any ORG objects because we are running a version of the product older than "X".
            if (orgList.orgs == null)
                return;

            foreach (var org in orgList.orgs)
            {
                if (serverName.Equals(org.ServerName, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (db.dbName.Equals(org.DatabaseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        db.orgID = org.OrgID;
                        db.orgDesc = org.Description;

                        if (db.orgType == null)
                            db.orgType = org.OrgType;

                        if (db.isCompany && string.IsNullOrWhiteSpace(db.companyName))
                            db.companyName = org.Description;

                        break;
                    }
                }
            }
        }

        #region Server Instance Name Logic

        /// <summary>
        /// Resolve a server instance name by way of an SMO Connect. If you don't want to call this every time you
        /// can still use this method along with OrgList.ResolveServerName().
        /// </summary>
        public static string ResolveServerName(string serverName, string loginID, string loginPW)
        {
            string resolvedName = null;

            ServerConnection connection = new ServerConnection(serverName);
            connection.LoginSecure = false;
            connection.Login = loginID;
            connection.Password = loginPW;
            connection.NonPooledConnection = true;

            resolvedName = ResolveServerName(new Server(connection));

            connection.Disconnect();

            return resolvedName;
        }

        /// <summary>
        /// Resolve a server instance name given an open srv object. 
        /// </summary>
        public static string ResolveServerName(Server srv)
        {
            // Azure has no meaningful NetName, so the logical server name is used there. A default
            // instance has an empty InstanceName and gets no "\" suffix. Example: NetName "DB01"
            // with instance "SQL2019" gives "DB01\SQL2019".
            string resolvedName = null;

            if (srv.ServerType == DatabaseEngineType.SqlAzureDatabase)
            {
                resolvedName = srv.Name;
            }
            else
            {
                resolvedName = srv.NetName;
            }

            if (srv.InstanceName.Length > 0)
                resolvedName = resolvedName + "\\" + srv.InstanceName;

            return resolvedName;
        }

        #endregion
    }
}
