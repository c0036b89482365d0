// Stand-in for Microsoft SQL Server used by the project's tests and start command.
// This file: the SQL side. Each database is a SQLite file <data>/<name>.db; logins, databases, users and
// role members live in <data>/catalog.sqlite (attached as "cat" and shown through sys.* views).
// T-SQL is turned into SQLite SQL by a token-level translator, not a parser.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using static System.StringComparison;

class SqlError(int number, string message) : Exception(message) { public readonly int Number = number; }

class Col { public string Name; public char Kind; public bool Plp; public int Scale; } // Kind: 1 2 4 8 b f d t x s

class Result { public Col[] Cols; public List<object[]> Rows; public long Count = -1; public SqlError Error; public string NewDb, OldDb; }

record struct T(char K, string S); // K: w word, i [identifier], s 'string', n number, x 0xhex, v @var, g @@global, p punctuation, e empty

class Server
{
    public readonly string Dir, Catalog;
    const string Schema = @"PRAGMA journal_mode=WAL;
CREATE TABLE IF NOT EXISTS logins(name nvarchar COLLATE NOCASE PRIMARY KEY, password nvarchar, default_database_name nvarchar);
CREATE TABLE IF NOT EXISTS databases(name nvarchar COLLATE NOCASE PRIMARY KEY, database_id int, owner_sid nvarchar COLLATE NOCASE,
  create_date datetime, collation_name nvarchar, state tinyint, recovery_model tinyint, recovery_model_desc nvarchar);
CREATE TABLE IF NOT EXISTS principals(db nvarchar COLLATE NOCASE, name nvarchar COLLATE NOCASE, principal_id int, type char(1),
  type_desc nvarchar, default_schema_name nvarchar, sid nvarchar COLLATE NOCASE, PRIMARY KEY(db, name));
CREATE TABLE IF NOT EXISTS role_members(db nvarchar COLLATE NOCASE, role_principal_id int, member_principal_id int,
  PRIMARY KEY(db, role_principal_id, member_principal_id));";

    public Server(string dir)
    {
        Dir = Path.GetFullPath(dir);
        Directory.CreateDirectory(Dir);
        bool fresh = !Directory.EnumerateFileSystemEntries(Dir).Any();
        Catalog = Path.Combine(Dir, "catalog.sqlite");
        using (var c = Open(Catalog)) Exec(c, Schema);
        if (!fresh) return;
        using var s = new Session(this, "sa", null);
        foreach (var r in s.Run(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")), null))
            if (r.Error != null) throw new Exception("seed.sql: " + r.Error.Message);
    }

    public string DbFile(string name) => Path.Combine(Dir, name + ".db");

    public static SqliteConnection Open(string file)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        c.Open();
        Exec(c, "PRAGMA busy_timeout=10000");
        return c;
    }

    public static SqliteCommand Cmd(SqliteConnection c, string sql, params object[] a)
    {
        var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < a.Length; i++) cmd.Parameters.AddWithValue("@p" + i, a[i] ?? DBNull.Value);
        return cmd;
    }
    public static int Exec(SqliteConnection c, string sql, params object[] a) { using var cmd = Cmd(c, sql, a); return cmd.ExecuteNonQuery(); }
    public static object Scalar(SqliteConnection c, string sql, params object[] a) { using var cmd = Cmd(c, sql, a); var v = cmd.ExecuteScalar(); return v is DBNull ? null : v; }

    // The login's (name, default database) when the password matches, else null.
    public (string name, string defaultDb)? CheckLogin(string user, string password)
    {
        using var c = Open(Catalog);
        using var cmd = Cmd(c, "SELECT name, password, default_database_name FROM logins WHERE name = @p0", user);
        using var r = cmd.ExecuteReader();
        if (!r.Read() || r.GetString(1) != password) return null;
        return (r.GetString(0), r.IsDBNull(2) ? "master" : r.GetString(2));
    }

    // The database's name as created (lookups ignore case), or null.
    public string Canon(string name)
    {
        using var c = Open(Catalog);
        return (string)Scalar(c, "SELECT name FROM databases WHERE name = @p0", name);
    }
}

class Session : IDisposable
{
    static readonly (int id, string name)[] FixedPrincipals = { (0, "public"), (1, "dbo"), (2, "guest"), (3, "INFORMATION_SCHEMA"), (4, "sys"),
        (16384, "db_owner"), (16385, "db_accessadmin"), (16386, "db_securityadmin"), (16387, "db_ddladmin"), (16389, "db_backupoperator"),
        (16390, "db_datareader"), (16391, "db_datawriter"), (16392, "db_denydatareader"), (16393, "db_denydatawriter") };
    readonly Server srv;
    public readonly string Login;
    public string Db;
    readonly string initialDb;
    SqliteConnection con;
    readonly List<string> attached = new();
    bool txPending, txActive; // requested by the client / BEGIN run in SQLite (deferred to the first statement)
    HashSet<string> access = new();
    bool IsSa => Login.Equals("sa", OrdinalIgnoreCase);

    public Session(Server s, string login, string db)
    {
        srv = s;
        Login = login;
        Open(db == null ? null : srv.Canon(db) ?? throw Err(911, $"Database '{db}' does not exist."));
        initialDb = Db;
    }

    void Open(string db)
    {
        con?.Dispose();
        attached.Clear();
        con = Server.Open(db == null ? ":memory:" : srv.DbFile(db));
        Exec("ATTACH DATABASE @p0 AS cat", srv.Catalog);
        con.CreateFunction("has_dbaccess", (object n) => IsSa || access.Contains(n?.ToString() ?? "") ? 1 : 0);
        Db = db;
    }

    int Exec(string sql, params object[] a) => Server.Exec(con, sql, a);
    object Scalar(string sql, params object[] a) => Server.Scalar(con, sql, a);

    public void Dispose() { try { Rollback(); } catch { } con.Dispose(); }

    // Pooled connection reuse (reset flag): roll back, back to the login's database.
    public void Reset()
    {
        try { Rollback(); } catch { txActive = txPending = false; }
        if (!Eq(Db, initialDb)) Open(initialDb);
    }

    public void Begin() => txPending = true;
    public void Commit() { if (txActive) Exec("COMMIT"); txActive = txPending = false; }
    public void Rollback() { if (txActive) Exec("ROLLBACK"); txActive = txPending = false; }
    void Tx() { if (txPending && !txActive) { Exec("BEGIN IMMEDIATE"); txActive = true; } }

    // Runs a batch; stops at the first failing statement, whose result carries the error.
    public List<Result> Run(string sql, Dictionary<string, object> prms)
    {
        var results = new List<Result>();
        try
        {
            foreach (var st in Split(Lex(sql)))
            {
                Result r;
                try { r = Exec(st, prms); }
                catch (Exception e) { r = new Result { Error = Map(e) }; }
                results.Add(r);
                // A failing statement ends the batch here, while SQL Server goes on after many
                // statement-level errors, such as a duplicate key.
                if (r.Error != null) break;
            }
        }
        catch (SqlError e) { results.Add(new Result { Error = e }); }
        return results;
    }

    static SqlError Map(Exception e)
    {
        if (e is SqlError se) return se;
        string m = e.Message;
        return new SqlError(e is SqliteException { SqliteErrorCode: 19 } ? 2627 : m.Contains("no such table") ? 208 : m.Contains("syntax error") ? 102 : 50000, m);
    }

    static SqlError Err(int n, string m) => new(n, m);
    static bool Eq(string a, string b) => string.Equals(a, b, OrdinalIgnoreCase);
    static string Up(T t) => t.K == 'w' ? t.S.ToUpperInvariant() : "";
    static string Lit(string s) => s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";
    static string Q(string s) => "\"" + s.Replace("\"", "\"\"") + "\"";

    Result Exec(List<T> t, Dictionary<string, object> prms)
    {
        string U(int i) => i < t.Count ? Up(t[i]) : "";
        string Name(int i) => i < t.Count ? t[i].S : throw Err(102, "Incorrect syntax near the end of the statement.");
        switch (U(0) + " " + U(1))
        {
            case var s when s.StartsWith("USE "): return Use(Name(1));
            case var s when s.StartsWith("SET "): return new Result(); // session options: accepted, no effect
            case "CREATE DATABASE": return CreateDatabase(t);
            case "ALTER DATABASE": return AlterDatabase(t);
            // No permission is checked for any statement handled here; any login may run them,
            // whereas SQL Server requires server or database permissions. No password policy is
            // applied.
            case "CREATE LOGIN":
            {
                string Opt(string key) { int i = t.FindIndex(x => Up(x) == key); return i > 0 && i + 2 < t.Count ? t[i + 2].S : null; }
                if (Scalar("SELECT 1 FROM cat.logins WHERE name = @p0", Name(2)) != null) throw Err(15025, $"The server principal '{Name(2)}' already exists.");
                Tx();
                Exec("INSERT INTO cat.logins VALUES (@p0, @p1, @p2)", Name(2), Opt("PASSWORD") ?? "", Opt("DEFAULT_DATABASE") ?? "master");
                return new Result();
            }
            case "CREATE USER":
            {
                string name = Name(2), login = t.Any(x => Up(x) == "WITHOUT") ? null : t.FindIndex(x => Up(x) == "LOGIN") is var li and > 0 ? Name(li + 1) : name;
                if (login != null)
                    login = (string)Scalar("SELECT name FROM cat.logins WHERE name = @p0", login) ?? throw Err(15007, $"'{login}' is not a valid login or you do not have permission.");
                if (Scalar("SELECT 1 FROM cat.principals WHERE db = @p0 AND name = @p1", Db, name) != null)
                    throw Err(15023, $"User, group, or role '{name}' already exists in the current database.");
                Tx();
                Exec("INSERT INTO cat.principals SELECT @p0, @p1, MAX(5, IFNULL(MAX(principal_id), 0) + 1), 'S', 'SQL_USER', 'dbo', @p2 FROM cat.principals WHERE db = @p0 AND principal_id < 16384", Db, name, login);
                return new Result();
            }
            case "ALTER ROLE":
            {
                string role = Name(2), member = Name(5);
                var rid = Scalar("SELECT principal_id FROM cat.principals WHERE db = @p0 AND name = @p1 AND type = 'R'", Db, role)
                          ?? throw Err(15151, $"Cannot alter the role '{role}', because it does not exist or you do not have permission.");
                var mid = Scalar("SELECT principal_id FROM cat.principals WHERE db = @p0 AND name = @p1", Db, member)
                          ?? throw Err(15151, $"Cannot add the principal '{member}', because it does not exist or you do not have permission.");
                // Only ADD MEMBER is handled; DROP MEMBER, which SQL Server accepts, gives error
                // 102. Because the role and member are looked up first, an unknown one gives 15151
                // before this check.
                if (U(3) != "ADD") throw Err(102, $"Incorrect syntax near '{Name(3)}'.");
                Tx();
                Exec("INSERT OR IGNORE INTO cat.role_members VALUES (@p0, @p1, @p2)", Db, rid, mid);
                return new Result();
            }
        }
        return Query(t, prms);
    }

    Result Use(string name)
    {
        var db = srv.Canon(name) ?? throw Err(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var old = Db ?? "master";
        if (!Eq(db, Db))
        {
            // SQL Server allows USE inside an open transaction. This stub refuses only once a
            // statement has begun the SQLite transaction; after BEGIN alone, USE still works.
            if (txActive) throw Err(50000, "This stand-in cannot change database inside an active transaction.");
            Open(db);
        }
        return new Result { NewDb = db, OldDb = old };
    }

    Result CreateDatabase(List<T> t)
    {
        string name = t.Count > 2 ? t[2].S : throw Err(102, "Incorrect syntax near 'DATABASE'.");
        if (srv.Canon(name) != null) throw Err(1801, $"Database '{name}' already exists. Choose a different database name.");
        if (txPending) throw Err(226, "CREATE DATABASE statement not allowed within multi-statement transaction.");
        int ci = t.FindIndex(x => Up(x) == "COLLATE");
        // Without COLLATE, SQL Server takes the server's default collation, whereas this stub
        // always records this name. The name is only stored and does not change how the SQLite
        // file compares text.
        string coll = ci > 0 && ci + 1 < t.Count ? t[ci + 1].S : "SQL_Latin1_General_CP1_CI_AS";
        var file = srv.DbFile(name);
        foreach (var f in new[] { file, file + "-wal", file + "-shm" }) File.Delete(f);
        using (var c = Server.Open(file)) Server.Exec(c, "PRAGMA journal_mode=WAL");
        Exec("BEGIN IMMEDIATE");
        try
        {
            // Recovery model always starts as FULL here, whereas SQL Server copies it from the
            // model database.
            Exec("INSERT INTO cat.databases VALUES (@p0, (SELECT IFNULL(MAX(database_id), 0) + 1 FROM cat.databases), @p1, @p2, @p3, 0, 1, 'FULL')",
                 name, Login, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), coll);
            foreach (var (id, pname) in FixedPrincipals) // users 1..4, roles
                Exec("INSERT INTO cat.principals VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", name, pname, id, id is > 0 and < 5 ? "S" : "R",
                     id is > 0 and < 5 ? "SQL_USER" : "DATABASE_ROLE", id is > 0 and < 5 ? "dbo" : null, id == 1 ? Login : null);
            Exec("INSERT INTO cat.role_members VALUES (@p0, 16384, 1)", name);
            Exec("COMMIT");
        }
        catch { Exec("ROLLBACK"); throw; }
        return new Result();
    }

    Result AlterDatabase(List<T> t)
    {
        string name = t.Count > 2 ? t[2].S : "";
        var db = srv.Canon(name) ?? throw Err(5011, $"User does not have permission to alter database '{name}', the database does not exist, or the database is not in a state that allows access checks.");
        int ri = t.FindIndex(x => Up(x) == "RECOVERY"); // other options: accepted, no effect
        if (ri < 0 || ri + 1 >= t.Count) return new Result();
        var m = t[ri + 1].S.ToUpperInvariant();
        int code = m switch { "FULL" => 1, "BULK_LOGGED" => 2, "SIMPLE" => 3, _ => throw Err(102, $"Incorrect syntax near '{m}'.") };
        Tx();
        Exec("UPDATE cat.databases SET recovery_model = @p1, recovery_model_desc = @p2 WHERE name = @p0", db, code, m);
        return new Result();
    }

    Result Query(List<T> t, Dictionary<string, object> prms)
    {
        if (t.Any(x => Up(x) == "HAS_DBACCESS"))
            access = ((string)Scalar("SELECT group_concat(db, '|') FROM cat.principals WHERE sid = @p0", Login) ?? "").Split('|').ToHashSet(StringComparer.OrdinalIgnoreCase);
        var dbs = new List<string>();
        string sql = Translate(t, dbs);
        Attach(dbs);
        Tx();
        using var cmd = con.CreateCommand();
        cmd.CommandText = sql;
        // Decimal parameters become double, so values beyond about 15 significant digits lose
        // precision, unlike SQL Server's exact decimal.
        if (prms != null)
            foreach (var (k, v) in prms) cmd.Parameters.AddWithValue(k, v is decimal d ? (double)d : v ?? DBNull.Value);
        if (Up(t[0]) is "INSERT" or "UPDATE" or "DELETE") return new Result { Count = cmd.ExecuteNonQuery() };
        using var rd = cmd.ExecuteReader();
        if (rd.FieldCount == 0) return new Result();
        var decl = Enumerable.Range(0, rd.FieldCount).Select(i => rd.GetDataTypeName(i).Trim()).ToArray();
        var rows = new List<object[]>();
        while (rd.Read())
        {
            var row = new object[rd.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
            rows.Add(row);
        }
        var cols = Enumerable.Range(0, rd.FieldCount).Select(i => MakeCol(rd.GetName(i), decl[i], rows, i)).ToArray();
        return new Result { Cols = cols, Rows = rows, Count = rows.Count };
    }

    void Attach(List<string> dbs)
    {
        var need = dbs.Where(d => !attached.Contains(d, StringComparer.OrdinalIgnoreCase)).ToList();
        if (need.Count == 0) return;
        if (txActive) throw Err(50000, $"This stand-in cannot open database '{need[0]}' inside a transaction that did not use it first.");
        if (attached.Count + need.Count > 8) { foreach (var a in attached) Exec("DETACH DATABASE " + Q("d_" + a)); attached.Clear(); need = dbs; }
        foreach (var d in need) { Exec("ATTACH DATABASE @p0 AS " + Q("d_" + d), srv.DbFile(d)); attached.Add(d); }
    }

    // ---- result columns: declared SQLite column type when there is one, else inferred from the values ----
    static Col MakeCol(string name, string decl, List<object[]> rows, int i)
    {
        bool named = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') && name.All(ch => char.IsLetterOrDigit(ch) || ch is '_' or '$' or '#' or '@' or ' ');
        var c = new Col { Name = named ? name : "" };
        var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
        c.Kind = decl is null or "" or "INTEGER" or "REAL" or "TEXT" or "BLOB"
            ? (vals.Count == 0 ? 's' : vals.All(v => v is long) ? '4' : vals.All(v => v is long or double) ? 'f' : vals.All(v => v is byte[]) ? 'x' : 's')
            : decl.ToLowerInvariant() switch
            {
                "bit" => 'b', "tinyint" => '1', "smallint" => '2', "int" or "integer" => '4', "bigint" => '8',
                "float" or "real" or "double" => 'f', "decimal" or "numeric" or "money" or "smallmoney" => 'd',
                "binary" or "varbinary" or "image" or "blob" or "timestamp" or "rowversion" => 'x',
                "datetime" or "smalldatetime" or "datetime2" or "date" => 't',
                _ => 's',
            };
        try { Convert(c, rows, i); }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException) { c.Kind = 's'; Convert(c, rows, i); }
        return c;
    }

    static void Convert(Col c, List<object[]> rows, int i)
    {
        var inv = CultureInfo.InvariantCulture;
        var conv = rows.Select(r => r[i] is not { } v ? null : (object)(c.Kind switch
        {
            '1' or '2' or '4' or '8' => System.Convert.ToInt64(v, inv),
            'b' => System.Convert.ToInt64(v, inv) != 0 ? 1L : 0L,
            'f' => System.Convert.ToDouble(v, inv),
            'd' => System.Convert.ToDecimal(v, inv),
            't' => v is string s ? DateTime.Parse(s, inv) : throw new FormatException(),
            'x' => v as byte[] ?? Encoding.UTF8.GetBytes(System.Convert.ToString(v, inv)),
            _ => v is byte[] b ? Encoding.UTF8.GetString(b) : System.Convert.ToString(v, inv),
        })).ToList();
        var nn = conv.Where(v => v != null).ToList();
        if (c.Kind is '1' or '2' or '4' && nn.Any(v => (long)v is var l && (c.Kind == '1' ? l is < 0 or > 255 : c.Kind == '2' ? l != (short)l : l != (int)l))) c.Kind = '8';
        if (c.Kind == 'd') c.Scale = Math.Min(18, nn.Select(v => (decimal.GetBits((decimal)v)[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max());
        c.Plp = c.Kind == 's' && nn.Any(v => ((string)v).Length > 4000) || c.Kind == 'x' && nn.Any(v => ((byte[])v).Length > 8000);
        for (int r = 0; r < rows.Count; r++) rows[r][i] = conv[r];
    }

    // ---- T-SQL text -> tokens -> statements -> SQLite SQL ----
    static List<T> Lex(string s)
    {
        var r = new List<T>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i], d = i + 1 < n ? s[i + 1] : '\0';
            int st = i;
            if (char.IsWhiteSpace(c)) i++;
            else if (c == '-' && d == '-') { while (i < n && s[i] != '\n') i++; }
            else if (c == '/' && d == '*') { int e = s.IndexOf("*/", i + 2, Ordinal); i = e < 0 ? n : e + 2; }
            else if (c == '\'' || (c is 'N' or 'n' && d == '\'')) { if (c != '\'') i++; r.Add(new T('s', Quoted(s, ref i, '\''))); }
            else if (c == '[') r.Add(new T('i', Quoted(s, ref i, ']')));
            else if (c == '"') r.Add(new T('i', Quoted(s, ref i, '"')));
            else if (c == '0' && d is 'x' or 'X') { i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++; r.Add(new T('x', s[(st + 2)..i])); }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(d)))
            {
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.' || (s[i] is '+' or '-' && s[i - 1] is 'e' or 'E'))) i++;
                r.Add(new T('n', s[st..i]));
            }
            else if (c == '@' || c == '_' || c == '#' || char.IsLetter(c))
            {
                i += c == '@' && d == '@' ? 2 : 1;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '$' or '#' or '@')) i++;
                var w = s[st..i];
                r.Add(w.StartsWith("@@") ? new T('g', w[2..]) : w[0] == '@' ? new T('v', w[1..]) : new T('w', w));
            }
            else
            {
                i++;
                if (i < n && (c.ToString() + s[i]) is "<=" or ">=" or "<>" or "!=" or "||") i++;
                r.Add(new T('p', s[st..i]));
            }
        }
        return r;
    }

    static string Quoted(string s, ref int i, char close)
    {
        var sb = new StringBuilder();
        for (i++; ; )
        {
            if (i >= s.Length) throw Err(105, $"Unclosed quotation mark after the character string '{sb}'.");
            if (s[i] != close) sb.Append(s[i++]);
            else if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; }
            else { i++; return sb.ToString(); }
        }
    }

    // Splits at ';', GO, and at a keyword that starts a statement (T-SQL needs no separators).
    static List<List<T>> Split(List<T> t)
    {
        var res = new List<List<T>>();
        var cur = new List<T>();
        int depth = 0;
        foreach (var x in t)
        {
            depth += x is { K: 'p', S: "(" } ? 1 : x is { K: 'p', S: ")" } ? -1 : 0;
            // SQL Server itself rejects GO as a syntax error, but this stub splits the batch at
            // it.
            bool sep = depth == 0 && (x is { K: 'p', S: ";" } || Up(x) == "GO");
            if (cur.Count > 0 && (sep || depth == 0 && x.K == 'w' && StartsNew(Up(x), cur))) { res.Add(cur); cur = new List<T>(); }
            if (!sep) cur.Add(x);
        }
        if (cur.Count > 0) res.Add(cur);
        return res;
    }

    static bool StartsNew(string u, List<T> cur)
    {
        string first = Up(cur[0]), prev = Up(cur[^1]);
        return u switch
        {
            "INSERT" or "CREATE" or "USE" or "TRUNCATE" or "DECLARE" or "EXEC" or "EXECUTE" or "PRINT" => true,
            "ALTER" or "DROP" => first != "ALTER",
            "UPDATE" or "DELETE" => prev != "ON",
            "SELECT" => prev is not ("UNION" or "ALL" or "EXCEPT" or "INTERSECT" or "AS") && (first != "INSERT" || cur.Any(y => Up(y) == "VALUES")),
            "SET" => first is not ("UPDATE" or "ALTER") && prev is not ("DELETE" or "UPDATE"),
            _ => false,
        };
    }

    string Translate(List<T> t, List<string> dbs)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            // @@SERVERNAME gives only the machine name, without the instance part that SQL Server
            // adds, and any other @@ variable, such as @@ROWCOUNT, fails with 137.
            string o = x.K switch
            {
                'w' or 'i' when P(t, i + 1, ".") => Dotted(t, ref i, dbs),
                's' => Lit(x.S),
                'i' => Q(x.S),
                'x' => "X'" + (x.S.Length % 2 == 1 ? "0" : "") + x.S + "'",
                'v' => "@" + x.S.ToLowerInvariant(),
                'g' when x.S.Equals("SERVERNAME", OrdinalIgnoreCase) => Lit(Environment.MachineName),
                'g' => throw Err(137, $"Must declare the scalar variable \"@@{x.S}\"."),
                'w' => Word(t, ref i),
                _ => x.S,
            };
            if (o.Length == 0) continue;
            if (sb.Length > 0 && !(o is ")" or "," || sb[^1] == '(' || o == "(" && i > 0 && t[i - 1].K is 'w' or 'i')) sb.Append(' ');
            sb.Append(o);
        }
        return sb.ToString();
    }

    static bool P(List<T> t, int i, string s) => i >= 0 && i < t.Count && t[i].K == 'p' && t[i].S == s;

    string Word(List<T> t, ref int i)
    {
        bool call = P(t, i + 1, "("), noArgs = call && P(t, i + 2, ")");
        switch (Up(t[i]))
        {
            case "ISNULL" when call: return "IFNULL";
            case "USER_NAME" when noArgs: i += 2; return Lit(IsSa ? "dbo" : (string)Scalar("SELECT name FROM cat.principals WHERE db = @p0 AND sid = @p1", Db, Login) ?? "guest");
            case "SUSER_SNAME" or "SUSER_NAME" when noArgs: i += 2; return Lit(Login);
            case "SUSER_SNAME" or "SUSER_NAME" when call: return ""; // sid columns hold the login name
            // On a session with no database, where Db is null, this yields NULL; SQL Server would
            // name the current database.
            case "DB_NAME" when noArgs: i += 2; return Lit(Db);
            case "SERVERPROPERTY" when call && i + 3 < t.Count && t[i + 2].K == 's':
                i += 3;
                // These answers are fixed whatever the host. InstanceName and every property not
                // listed give NULL, and EngineEdition 3 makes the SMO stub's ServerType read
                // Standalone.
                return t[i - 1].S.ToLowerInvariant() switch
                {
                    "machinename" or "servername" => Lit(Environment.MachineName),
                    "engineedition" => "3",
                    "productversion" => Lit("15.0.2000.5"),
                    _ => "NULL",
                };
            case "CLUSTERED" or "NONCLUSTERED": return "";
            case "ON" when i + 1 < t.Count && t[i + 1].S.Equals("PRIMARY", OrdinalIgnoreCase): i++; return "";
            // Only _CI counts: it becomes NOCASE, which folds only ASCII letters, and every other
            // collation becomes BINARY, so SQL Server's accent and width rules are not imitated.
            case "COLLATE" when i + 1 < t.Count: i++; return "COLLATE " + (t[i].S.Contains("_CI", OrdinalIgnoreCase) ? "NOCASE" : "BINARY");
            case "MAX" when P(t, i - 1, "(") && P(t, i + 1, ")"): return "2147483647";
        }
        return t[i].S;
    }

    // a.b, [db]..[t], db.dbo.t, sys.x, [db].sys.x
    string Dotted(List<T> t, ref int i, List<string> dbs)
    {
        var p = new List<T> { t[i] };
        while (P(t, i + 1, "."))
        {
            i++;
            if (i + 1 < t.Count && (t[i + 1].K is 'w' or 'i' || P(t, i + 1, "*"))) p.Add(t[++i]);
            else p.Add(new T('e', ""));
        }
        bool Is(int k, string s) => Eq(p[k].S, s);
        string E(T x) => x.K == 'i' ? Q(x.S) : x.S;
        if (p.Count == 2 && Is(0, "sys")) return SysView(p[1].S, Db, "main");
        if (p.Count == 2 && Is(0, "dbo")) return E(p[1]);
        // Any other two-part name, such as alias.column, goes through as written, so a schema
        // other than dbo is read by SQLite as an attached database.
        if (p.Count < 3 || !(p[1].K == 'e' || Is(1, "dbo") || Is(1, "sys"))) return string.Join(".", p.Select(E));
        var db = srv.Canon(p[0].S) ?? throw Err(911, $"Database '{p[0].S}' does not exist. Make sure that the name is entered correctly.");
        string alias = "main";
        if (!Eq(db, Db)) { alias = Q("d_" + db); if (!dbs.Contains(db)) dbs.Add(db); }
        return Is(1, "sys") ? SysView(p[2].S, db, alias) : alias + "." + string.Join(".", p.Skip(2).Select(E));
    }

    /// <summary>
    /// Only these four views exist. sys.tables has just name, object_id and type, and its object_id
    /// is the SQLite root page, not a SQL Server object id.
    /// </summary>
    static string SysView(string view, string db, string alias) => view.ToLowerInvariant() switch
    {
        "databases" => "(SELECT * FROM cat.databases)",
        "database_principals" => $"(SELECT * FROM cat.principals WHERE db = {Lit(db)})",
        "database_role_members" => $"(SELECT * FROM cat.role_members WHERE db = {Lit(db)})",
        "tables" => $"(SELECT name COLLATE NOCASE AS name, rootpage AS object_id, 'U' AS type FROM {alias}.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%')",
        _ => throw Err(208, $"Invalid object name 'sys.{view}'."),
    };
}
