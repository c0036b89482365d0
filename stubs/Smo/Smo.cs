// Stand-in for SQL Server Management Objects (SMO), Microsoft.SqlServer.Management.Smo: used because the
// served SMO packages need Windows natives under Mono. Only the members the app calls, each doing its work
// with the contract's T-SQL (Q1..Q12) over System.Data.SqlClient on the server's connection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum RecoveryModel { Full = 1, BulkLogged = 2, Simple = 3 }

    [Flags]
    public enum DatabaseStatus
    {
        None = 0, Normal = 1, Restoring = 2, RecoveryPending = 4, Recovering = 8, Suspect = 16, Offline = 32,
        Standby = 64, Shutdown = 128, EmergencyMode = 256, AutoClosed = 512, Inaccessible = 1024
    }

    public class Server
    {
        DatabaseCollection databases;
        DataRow props;

        public Server(ServerConnection connection) { ConnectionContext = connection; }

        public ServerConnection ConnectionContext { get; }
        public DatabaseCollection Databases => databases ?? (databases = new DatabaseCollection(this));
        public string Name => ConnectionContext.ServerInstance;
        public string NetName => Convert.ToString(Props["MachineName"]);
        public string InstanceName => Convert.ToString(Props["InstanceName"]);
        public DatabaseEngineType ServerType =>
            Convert.ToInt32(Props["EngineEdition"]) == 5 ? DatabaseEngineType.SqlAzureDatabase : DatabaseEngineType.Standalone;

        DataRow Props => props ?? (props = Query(null, "SELECT SERVERPROPERTY('MachineName') AS MachineName, ISNULL(SERVERPROPERTY('InstanceName'), N'') AS InstanceName, SERVERPROPERTY('EngineEdition') AS EngineEdition, @@SERVERNAME AS ServerName").Tables[0].Rows[0]);

        // Runs sql on the connection, in database db when given (ChangeDatabase first), with one nvarchar parameter when given.
        internal DataSet Query(string db, string sql, string param = null, string value = null, bool results = true)
        {
            var conn = ConnectionContext.Open();
            if (db != null) conn.ChangeDatabase(db);
            using (var cmd = new SqlCommand(sql, conn))
            {
                if (param != null) cmd.Parameters.Add(param, SqlDbType.NVarChar).Value = value;
                var ds = new DataSet();
                if (results) using (var da = new SqlDataAdapter(cmd)) da.Fill(ds);
                else cmd.ExecuteNonQuery();
                return ds;
            }
        }

        internal static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";
    }

    public class DatabaseCollection : IEnumerable<Database>
    {
        readonly Server server;
        List<Database> list;

        internal DatabaseCollection(Server server) { this.server = server; }

        List<Database> List
        {
            get
            {
                if (list != null) return list;
                var l = new List<Database>();
                foreach (DataRow r in server.Query(null, "SELECT name, collation_name, recovery_model, state, database_id, HAS_DBACCESS(name) AS has_access, SUSER_SNAME(owner_sid) AS owner FROM sys.databases ORDER BY name").Tables[0].Rows)
                    l.Add(new Database(server, r));
                return list = l;
            }
        }

        public int Count => List.Count;
        public Database this[int index] => List[index];
        public Database this[string name] => List.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        public void Refresh() { list = null; }
        public IEnumerator<Database> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Database
    {
        internal readonly Server Parent;
        RecoveryModel? recoveryModel;
        static readonly DatabaseStatus[] States = { DatabaseStatus.Normal, DatabaseStatus.Restoring, DatabaseStatus.Recovering,
            DatabaseStatus.RecoveryPending, DatabaseStatus.Suspect, DatabaseStatus.EmergencyMode, DatabaseStatus.Offline };

        public Database(Server server, string name) { Parent = server; Name = name; }

        // One row of Q2.
        internal Database(Server server, DataRow r) : this(server, Convert.ToString(r["name"]))
        {
            Collation = r["collation_name"] as string;
            if (!(r["recovery_model"] is DBNull)) recoveryModel = (RecoveryModel)Convert.ToInt32(r["recovery_model"]);
            var state = Convert.ToInt32(r["state"]);
            Status = state >= 0 && state < States.Length ? States[state] : DatabaseStatus.Inaccessible;
            IsSystemObject = Convert.ToInt32(r["database_id"]) <= 4;
            IsAccessible = !(r["has_access"] is DBNull) && Convert.ToInt32(r["has_access"]) == 1;
            Owner = Convert.ToString(r["owner"]);
        }

        public string Name { get; set; }
        public string Collation { get; set; }
        public RecoveryModel RecoveryModel { get => recoveryModel ?? 0; set => recoveryModel = value; }
        public DatabaseStatus Status { get; private set; }
        public bool IsAccessible { get; private set; }
        public bool IsSystemObject { get; private set; }
        public string Owner { get; private set; }

        public string UserName => Convert.ToString(Query("SELECT USER_NAME()").Tables[0].Rows[0][0]);
        /// <summary>
        /// Each read of Tables builds a new collection, and Contains queries the server every time;
        /// SMO loads the table list and keeps it.
        /// </summary>
        public TableCollection Tables => new TableCollection(this);

        /// <summary>
        /// Only SQL users of type S are listed here, whereas SMO's Users also holds Windows users
        /// and groups.
        /// </summary>
        public IEnumerable<User> Users
        {
            get
            {
                foreach (DataRow r in Query("SELECT name, SUSER_SNAME(sid) AS login_name FROM sys.database_principals WHERE type = 'S'").Tables[0].Rows)
                    yield return new User(this, (string)r["name"]) { Login = r["login_name"] as string };
            }
        }

        public IEnumerable<DatabaseRole> Roles
        {
            get
            {
                foreach (DataRow r in Query("SELECT name FROM sys.database_principals WHERE type = 'R'").Tables[0].Rows)
                    yield return new DatabaseRole(this, (string)r["name"]);
            }
        }

        public void Create()
        {
            Parent.Query(null, "CREATE DATABASE " + Server.Quote(Name) + (string.IsNullOrEmpty(Collation) ? "" : " COLLATE " + Collation), results: false);
            if (recoveryModel != null)
                Parent.Query(null, "ALTER DATABASE " + Server.Quote(Name) + " SET RECOVERY " +
                    (recoveryModel == RecoveryModel.Full ? "FULL" : recoveryModel == RecoveryModel.BulkLogged ? "BULK_LOGGED" : "SIMPLE"), results: false);
        }

        public DataSet ExecuteWithResults(string sql) => Query(sql);

        internal DataSet Query(string sql, string param = null, string value = null, bool results = true) =>
            Parent.Query(Name, sql, param, value, results);
    }

    public class TableCollection
    {
        readonly Database db;
        internal TableCollection(Database db) { this.db = db; }

        public bool Contains(string name) =>
            Convert.ToInt32(db.Query("SELECT COUNT(*) FROM sys.tables WHERE name = @name", "@name", name).Tables[0].Rows[0][0]) > 0;
    }

    public class User
    {
        readonly Database db;
        string login = "";

        public User(Database database, string name) { db = database; Name = name; }

        public string Name { get; set; }
        public string Login { get => login; set => login = value ?? ""; }

        public void Create() =>
            db.Query("CREATE USER " + Server.Quote(Name) + " FOR LOGIN " + Server.Quote(Login.Length > 0 ? Login : Name), results: false);

        public void AddToRole(string role) =>
            db.Query("ALTER ROLE " + Server.Quote(role) + " ADD MEMBER " + Server.Quote(Name), results: false);

        /// <summary>Nothing is pending (AddToRole runs at once): leaves the object as is.</summary>
        public void Alter() { }
    }

    public class DatabaseRole
    {
        readonly Database db;
        internal DatabaseRole(Database database, string name) { db = database; Name = name; }

        public string Name { get; }

        public StringCollection EnumMembers()
        {
            var members = new StringCollection();
            foreach (DataRow r in db.Query("SELECT m.name FROM sys.database_role_members rm JOIN sys.database_principals r ON r.principal_id = rm.role_principal_id JOIN sys.database_principals m ON m.principal_id = rm.member_principal_id WHERE r.name = @role", "@role", Name).Tables[0].Rows)
                members.Add(Convert.ToString(r[0]));
            return members;
        }
    }
}
