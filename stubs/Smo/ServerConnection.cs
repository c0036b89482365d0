// Stand-in for SQL Server Management Objects (SMO), Microsoft.SqlServer.Management.Common: used because the
// served SMO packages need Windows natives under Mono. Only the members the app calls; T-SQL over System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public enum DatabaseEngineType { Unknown, Standalone, SqlAzureDatabase }

    public class ServerConnection
    {
        string connectionString;
        SqlConnection conn;

        public ServerConnection() { }
        public ServerConnection(string serverInstance) { ServerInstance = serverInstance; }

        public string ServerInstance { get; set; }
        public bool LoginSecure { get; set; } = true;
        public string Login { get; set; } = "";
        public string Password { get; set; }
        public bool NonPooledConnection { get; set; }

        /// <summary>Used as is when set; Login and ServerInstance are read from it. Otherwise built from the properties.</summary>
        public string ConnectionString
        {
            get
            {
                if (connectionString != null) return connectionString;
                var b = new SqlConnectionStringBuilder { DataSource = ServerInstance ?? "", IntegratedSecurity = LoginSecure };
                if (!LoginSecure) { b.UserID = Login ?? ""; b.Password = Password ?? ""; }
                if (NonPooledConnection) b.Pooling = false;
                return b.ConnectionString;
            }
            set
            {
                var b = new SqlConnectionStringBuilder(value);
                connectionString = value;
                Login = b.UserID;
                ServerInstance = b.DataSource;
                LoginSecure = b.IntegratedSecurity;
            }
        }

        /// <summary>Opens the connection; does nothing when it is open already.</summary>
        public void Connect() { Open(); }

        public void Disconnect() { if (conn != null) conn.Close(); }

        // The open connection, opened on demand like SMO's auto-connect.
        internal SqlConnection Open()
        {
            if (conn == null) conn = new SqlConnection(ConnectionString);
            if (conn.State != ConnectionState.Open)
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
                conn.Open();
            }
            return conn;
        }
    }
}
