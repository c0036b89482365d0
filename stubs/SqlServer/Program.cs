// Stand-in for Microsoft SQL Server used by the project's tests and start command.
// This file: the TDS side (listener on port 1433, PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql,
// transaction manager requests, tokens). The SQL side is in Engine.cs, the seed data in seed.sql.
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Accepts TDS connections on the loopback addresses at port 1433, each served on its own
/// long-running task by a Tds object that answers PRELOGIN, checks LOGIN7 against the Server and
/// then loops reading messages, handing SQL batches and sp_executesql calls to its Session. Replies
/// are token streams built with W and split by Send into packets of the negotiated size. Unlike SQL
/// Server, it offers no encryption and reports a fixed server version.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        if (args.Length < 1) { Console.Error.WriteLine("usage: SqlServer DATA_DIR"); Environment.Exit(2); }
        var server = new Server(args[0]);
        var tasks = new List<Task>();
        // Loopback only. The tests and the start command run in a network namespace of their own,
        // where Mono resolves the machine's host name to 127.0.0.1.
        foreach (var ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
        {
            try
            {
                var l = new TcpListener(ip, 1433);
                l.Start();
                tasks.Add(Task.Run(() => Accept(l, server)));
            }
            catch (SocketException e) when (!ip.Equals(IPAddress.Loopback)) { Console.Error.WriteLine($"{ip}:1433: {e.Message}"); }
        }
        Console.WriteLine("listening on 1433");
        Task.WaitAll(tasks.ToArray());
    }

    static async Task Accept(TcpListener l, Server server)
    {
        while (true)
        {
            var c = await l.AcceptTcpClientAsync();
            _ = Task.Factory.StartNew(() => new Tds(c, server).Run(), TaskCreationOptions.LongRunning);
        }
    }
}

// Token writer: little-endian values, TDS strings.
class W
{
    public readonly MemoryStream M = new();
    public W U8(int v) { M.WriteByte((byte)v); return this; }
    public W U16(int v) => U8(v).U8(v >> 8);
    public W I32(int v) => U16(v).U16(v >> 16);
    public W I64(long v) => I32((int)v).I32((int)(v >> 32));
    public W Bytes(byte[] b) { M.Write(b); return this; }
    public W BStr(string s) => U8(s.Length).Bytes(Encoding.Unicode.GetBytes(s));
    public W UStr(string s) => U16(s.Length).Bytes(Encoding.Unicode.GetBytes(s));
    public W Tok(int token, Action<W> body) { var b = new W(); body(b); return U8(token).U16((int)b.M.Length).Bytes(b.M.ToArray()); }
    public W Env(int type, string nv, string ov) => Tok(0xE3, b => b.U8(type).BStr(nv).BStr(ov));
    public W EnvBin(int type, byte[] nv, byte[] ov) => Tok(0xE3, b => b.U8(type).U8(nv.Length).Bytes(nv).U8(ov.Length).Bytes(ov));
    /// <summary>
    /// Every message carries line number 1, the machine name as server name and an empty procedure
    /// name, whereas SQL Server reports the actual line and procedure.
    /// </summary>
    public W Msg(int token, int num, int cls, string text) =>
        Tok(token, b => b.I32(num).U8(1).U8(cls).UStr(text.Length > 4000 ? text[..4000] : text).BStr(Environment.MachineName).BStr("").I32(1));
    public W Done(int token, int status, long count, int cmd = 0) => U8(token).U16(status).U16(cmd).I64(count);
}

class Tds
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    static long nextTx;
    readonly TcpClient client;
    readonly Stream ns;
    readonly Server srv;
    Session ses;
    int packetSize = 4096;
    byte[] txDesc = new byte[8];

    public Tds(TcpClient c, Server s) { client = c; ns = c.GetStream(); srv = s; }

    public void Run()
    {
        try
        {
            var (type, _, data) = Read();
            if (type == 0x12) { Send(PreLogin()); (type, _, data) = Read(); }
            if (type != 0x10 || !Login(data)) return;
            while (true)
            {
                (type, var status, data) = Read();
                var w = new W();
                if ((status & 0x18) != 0) { ses.Reset(); w.EnvBin(18, Array.Empty<byte>(), Array.Empty<byte>()); }
                switch (type)
                {
                    case 0x01: Write(w, ses.Run(Encoding.Unicode.GetString(data, Skip(data), data.Length - Skip(data)), null), false); break;
                    case 0x03: Rpc(w, data); break;
                    case 0x0E: Tm(w, data); break;
                    case 0x06: w.Done(0xFD, 0x20, 0); break;
                    default: w.Msg(0xAA, 50000, 16, $"Unsupported TDS packet type 0x{type:X2}.").Done(0xFD, 2, 0); break;
                }
                Send(w.M.ToArray());
            }
        }
        catch (IOException) { } // includes end of stream
        catch (Exception e) { Console.Error.WriteLine("connection: " + e); }
        finally { ses?.Dispose(); client.Dispose(); }
    }

    (byte type, byte status, byte[] data) Read()
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        byte type = 0, status = 0;
        for (bool first = true; first || (h[1] & 1) == 0; first = false) // until end of message
        {
            ns.ReadExactly(h);
            if (first) (type, status) = (h[0], h[1]);
            var body = new byte[((h[2] << 8) | h[3]) - 8];
            ns.ReadExactly(body);
            ms.Write(body);
        }
        return (type, status, ms.ToArray());
    }

    void Send(byte[] payload)
    {
        int max = packetSize - 8, off = 0, id = 1;
        do
        {
            int n = Math.Min(max, payload.Length - off);
            bool last = off + n >= payload.Length;
            var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = (byte)id++;
            Array.Copy(payload, off, p, 8, n);
            ns.Write(p);
            off += n;
        } while (off < payload.Length);
        ns.Flush();
    }

    static int U16(byte[] d, int o) => d[o] | (d[o + 1] << 8);
    static int Skip(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0; // ALL_HEADERS total length

    static byte[] PreLogin()
    {
        // options VERSION, ENCRYPTION (ENCRYPT_NOT_SUP), INSTOPT, THREADID, MARS (off)
        var opts = new (int tok, byte[] val)[] { (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, Array.Empty<byte>()), (4, new byte[] { 0 }) };
        var w = new W();
        int off = opts.Length * 5 + 1;
        foreach (var (tok, val) in opts) { w.U8(tok).U8(off >> 8).U8(off).U8(0).U8(val.Length); off += val.Length; }
        w.U8(0xFF);
        foreach (var (_, val) in opts) w.Bytes(val);
        return w.M.ToArray();
    }

    bool Login(byte[] d)
    {
        string Str(int o) => Encoding.Unicode.GetString(d, U16(d, o), U16(d, o + 2) * 2);
        var pw = new byte[U16(d, 46) * 2];
        for (int i = 0; i < pw.Length; i++) { int b = d[U16(d, 44) + i] ^ 0xA5; pw[i] = (byte)((b << 4) | (b >> 4)); }
        string user = Str(40), db = Str(68);
        int requested = BitConverter.ToInt32(d, 8);
        var w = new W();
        var login = srv.CheckLogin(user, Encoding.Unicode.GetString(pw));
        if (login != null)
        {
            db = db.Length > 0 ? db : login.Value.defaultDb;
            try { ses = new Session(srv, login.Value.name, db); }
            catch (SqlError) { w.Msg(0xAA, 4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed."); }
        }
        if (ses == null)
        {
            w.Msg(0xAA, 18456, 14, $"Login failed for user '{user}'.").Done(0xFD, 2, 0);
            Send(w.M.ToArray());
            return false;
        }
        packetSize = requested >= 512 && requested <= 32767 ? requested : 4096;
        var ver = new[] { d[7], d[6], d[5], d[4] }; // echo the client's TDS version (big-endian in LOGINACK)
        w.Env(1, ses.Db, "master").Msg(0xAB, 5701, 0, $"Changed database context to '{ses.Db}'.")
         .EnvBin(7, Collation, Array.Empty<byte>())
         .Tok(0xAD, b => b.U8(1).Bytes(ver).BStr("Microsoft SQL Server").Bytes(new byte[] { 15, 0, 0x07, 0xD0 }))
         .Env(4, packetSize.ToString(), "4096");
        if ((d[27] & 0x10) != 0) w.U8(0xAE).U8(0xFF); // FEATUREEXTACK, no features
        w.Done(0xFD, 0, 0);
        Send(w.M.ToArray());
        return true;
    }

    void Rpc(W w, byte[] d)
    {
        int p = Skip(d), n = U16(d, p);
        p += 2;
        string proc;
        if (n == 0xFFFF) { proc = U16(d, p) == 10 ? "sp_executesql" : "#" + U16(d, p); p += 2; }
        else { proc = Encoding.Unicode.GetString(d, p, n * 2); p += n * 2; }
        p += 2; // option flags
        var args = new List<(string name, object val)>(); // @stmt, @params (declarations), then the values
        try
        {
            while (p < d.Length && d[p] is not (0x80 or 0xFF))
            {
                string name = Encoding.Unicode.GetString(d, p + 1, d[p] * 2).ToLowerInvariant();
                p += 2 + d[p] * 2; // name, status flags
                args.Add((name, Param(d, ref p)));
            }
        }
        catch (Exception e) { w.Msg(0xAA, 8016, 16, "Unsupported RPC parameter: " + e.Message).Done(0xFE, 2, 0); return; }
        // Only sp_executesql is run; any other procedure name or ID gets error 2812, unlike SQL
        // Server, which runs stored procedures and its other special procedures.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || args.Count == 0 || args[0].val is not string sql)
            w.Msg(0xAA, 2812, 16, $"Could not find stored procedure '{proc}'.").Done(0xFE, 2, 0);
        else Write(w, ses.Run(sql, args.Skip(2).ToDictionary(a => a.name, a => a.val)), true);
    }

    static object Param(byte[] d, ref int p)
    {
        int type = d[p++];
        if (type is 0x26 or 0x68) // INTN, BITN
        {
            int len = d[p + 1];
            p += 2 + len;
            return len == 0 ? DBNull.Value : type == 0x68 ? d[p - 1] : len switch
            { 1 => d[p - 1], 2 => BitConverter.ToInt16(d, p - 2), 4 => BitConverter.ToInt32(d, p - 4), _ => BitConverter.ToInt64(d, p - 8) };
        }
        // Only integer, bit, character and binary parameters are read; any other type ends the
        // call with error 8016, whereas SQL Server accepts every TDS data type.
        if (type is not (0xE7 or 0xA7 or 0xEF or 0xAF or 0xA5 or 0xAD)) throw new NotSupportedException($"TDS type 0x{type:X2}");
        int max = U16(d, p); // N/VARCHAR, N/CHAR (with collation), VARBINARY, BINARY
        p += type is 0xA5 or 0xAD ? 2 : 7;
        var v = new MemoryStream();
        if (max == 0xFFFF) // PLP: total length, chunks, 0 terminator
        {
            if (BitConverter.ToInt64(d, p) == -1) { p += 8; return DBNull.Value; }
            for (p += 8; BitConverter.ToInt32(d, p) is var len and > 0; p += 4 + len) v.Write(d, p + 4, len);
            p += 4;
        }
        else
        {
            int len = U16(d, p);
            p += 2;
            if (len == 0xFFFF) return DBNull.Value;
            v.Write(d, p, len);
            p += len;
        }
        return type switch { 0xE7 or 0xEF => Encoding.Unicode.GetString(v.ToArray()), 0xA7 or 0xAF => Encoding.Latin1.GetString(v.ToArray()), _ => v.ToArray() };
    }

    void Tm(W w, byte[] d)
    {
        int p = Skip(d), req = U16(d, p);
        // Only begin (5), commit (7) and rollback (8) have an effect; any other request gets a
        // plain DONE, while SQL Server also acts on its other transaction manager requests.
        try
        {
            if (req == 5) { ses.Begin(); Begun(w); }
            else if (req == 7 || req == 8)
            {
                if (req == 7) ses.Commit(); else ses.Rollback();
                w.EnvBin(req == 7 ? 9 : 10, Array.Empty<byte>(), txDesc);
                p += 2; p += 1 + d[p] * 2; // name
                if (p < d.Length && (d[p] & 1) != 0) { ses.Begin(); Begun(w); } // fBeginXact
            }
            w.Done(0xFD, 0, 0);
        }
        catch (SqlError e) { w.Msg(0xAA, e.Number, 16, e.Message).Done(0xFD, 2, 0); }
    }

    void Begun(W w)
    {
        txDesc = BitConverter.GetBytes(Interlocked.Increment(ref nextTx));
        w.EnvBin(8, txDesc, Array.Empty<byte>());
    }

    static void Write(W w, List<Result> rs, bool rpc)
    {
        bool failed = false;
        for (int k = 0; k < rs.Count; k++)
        {
            var r = rs[k];
            if (r.NewDb != null) w.Env(1, r.NewDb, r.OldDb).Msg(0xAB, 5701, 0, $"Changed database context to '{r.NewDb}'.");
            // Every error is sent with severity 16 whatever its number, unlike SQL Server, where
            // the severity depends on the error.
            if (r.Error != null) { w.Msg(0xAA, r.Error.Number, 16, r.Error.Message); failed = true; }
            if (r.Cols != null) Rows(w, r);
            int st = (rpc || k < rs.Count - 1 ? 1 : 0) | (r.Error != null ? 2 : 0) | (r.Count >= 0 ? 0x10 : 0);
            w.Done(rpc ? 0xFF : 0xFD, st, Math.Max(r.Count, 0), r.Cols != null ? 0xC1 : 0); // SELECT counts are not rows affected
        }
        if (rpc) w.U8(0x79).I32(0).Done(0xFE, failed ? 2 : 0, 0);
        else if (rs.Count == 0) w.Done(0xFD, 0, 0);
    }

    static void Rows(W w, Result r)
    {
        w.U8(0x81).U16(r.Cols.Length);
        foreach (var c in r.Cols)
        {
            w.I32(0).U16(1); // user type, flags: nullable
            switch (c.Kind)
            {
                case '1': case '2': case '4': case '8': w.U8(0x26).U8(c.Kind - '0'); break;
                case 'b': w.U8(0x68).U8(1); break;
                case 'f': w.U8(0x6D).U8(8); break;
                // Decimal columns always report precision 38 with the column's scale, whereas SQL
                // Server reports each column's declared precision.
                case 'd': w.U8(0x6A).U8(17).U8(38).U8(c.Scale); break;
                case 't': w.U8(0x6F).U8(8); break;
                case 'x': w.U8(0xA5).U16(c.Plp ? 0xFFFF : 8000); break;
                default: w.U8(0xE7).U16(c.Plp ? 0xFFFF : 8000).Bytes(Collation); break;
            }
            w.BStr(c.Name);
        }
        foreach (var row in r.Rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                var c = r.Cols[i];
                var v = row[i];
                if (v == null)
                {
                    if (c.Kind == 's' || c.Kind == 'x') { if (c.Plp) w.I64(-1); else w.U16(0xFFFF); }
                    else w.U8(0);
                    continue;
                }
                switch (c.Kind)
                {
                    case '1' or '2' or '4' or '8' or 'b':
                        w.U8(c.Kind == 'b' ? 1 : c.Kind - '0');
                        for (int k = 0; k < (c.Kind == 'b' ? 1 : c.Kind - '0'); k++) w.U8((int)((long)v >> 8 * k));
                        break;
                    case 'f': w.U8(8).Bytes(BitConverter.GetBytes((double)v)); break;
                    case 'd':
                    {
                        var dv = (decimal)v;
                        var bits = decimal.GetBits(decimal.Truncate(Math.Round(Math.Abs(dv), c.Scale) * (decimal)Math.Pow(10, c.Scale)));
                        w.U8(17).U8(dv < 0 ? 0 : 1).I32(bits[0]).I32(bits[1]).I32(bits[2]).I32(0);
                        break;
                    }
                    case 't':
                    {
                        var dt = (DateTime)v;
                        w.U8(8).I32((dt.Date - new DateTime(1900, 1, 1)).Days).I32((int)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    }
                    default:
                    {
                        var b = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                        if (!c.Plp) { w.U16(b.Length).Bytes(b); break; }
                        w.I64(b.Length);
                        if (b.Length > 0) w.I32(b.Length).Bytes(b);
                        w.I32(0);
                        break;
                    }
                }
            }
        }
    }
}
