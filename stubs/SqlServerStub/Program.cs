// SqlServerStub: a stand-in for SQL Server, for running this project without one.
// It speaks only the part of TDS 7.4 that Mono's System.Data.SqlClient uses (PRELOGIN without
// encryption, LOGIN7, SQL batches, RPC sp_executesql, ATTENTION) and runs every statement on
// one SQLite database file, translating the project's T-SQL to SQLite on the way.
// Usage: SqlServerStub <database-file> [--port N] [--schema FILE]
//   When the database file does not exist and --schema is given, the file is created and the
//   T-SQL script is run (through the same translation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

static class Program
{
    static SqliteConnection Db;
    static Encoding Gbk;
    // Chinese_PRC_CI_AS: LCID 0x0804, flags ignore case/kana/width, sort id 0 => clients use code page 936.
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static int Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Gbk = Encoding.GetEncoding(936);
        string file = null, schema = null;
        int port = 14330;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
            else if (args[i] == "--schema" && i + 1 < args.Length) schema = args[++i];
            else if (file == null && !args[i].StartsWith("--")) file = args[i];
            else { file = null; break; }
        }
        if (file == null)
        {
            Console.Error.WriteLine("usage: SqlServerStub <database-file> [--port N] [--schema FILE]");
            return 2;
        }
        bool create = !File.Exists(file);
        Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
        Db.Open();
        // getdate here returns local time as 'yyyy-MM-dd HH:mm:ss' text, whereas SQL Server's
        // GETDATE returns a datetime value with fractional seconds.
        Db.CreateFunction("getdate", () => Fmt(DateTime.Now));
        Db.CreateFunction("ts_convert", (object[] a) => ConvertFn(a));
        Db.CreateFunction("ts_datename", (object[] a) => DateNameFn(a));
        Db.CreateFunction("ts_dateadd", (object[] a) => DateAddFn(a));
        if (create && schema != null)
        {
            try { foreach (string st in Split(File.ReadAllText(schema))) Run(st, null); }
            catch (Exception e)
            {
                Console.Error.WriteLine("schema failed: " + e.Message);
                Db.Close();
                SqliteConnection.ClearAllPools();
                File.Delete(file);
                return 1;
            }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + port);
        Console.Out.Flush();
        while (true)
        {
            TcpClient c = listener.AcceptTcpClient();
            new Thread(() => Serve(c)) { IsBackground = true }.Start();
        }
    }

    // ---------------------------------------------------------------- TDS transport

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream s = client.GetStream();
                int size = 4096;
                while (true)
                {
                    byte[] p = ReadMessage(s, out int type);
                    if (p == null) return;
                    var o = new MemoryStream();
                    // Only prelogin, login, SQL batch, RPC and attention requests are handled;
                    // other request types that SQL Server accepts, such as transaction manager
                    // requests, get an error here.
                    if (type == 18) PreLogin(o);
                    else if (type == 16) size = Login(o, p);
                    else if (type == 1) Batch(o, p);
                    else if (type == 3) Rpc(o, p);
                    else if (type == 6) Done(o, 0xFD, 0x20, 0, 0);
                    else { Error(o, "unsupported TDS packet type " + type); Done(o, 0xFD, 2, 0, 0); }
                    Send(s, o.ToArray(), size);
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine("connection closed: " + e); }
        }
    }

    // Reads packets until the one with the EOM status bit; returns the joined payload.
    static byte[] ReadMessage(Stream s, out int type)
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        type = 0;
        while (true)
        {
            if (!ReadFull(s, h, 8)) return null;
            type = h[0];
            var b = new byte[(h[2] << 8 | h[3]) - 8];
            if (!ReadFull(s, b, b.Length)) return null;
            ms.Write(b, 0, b.Length);
            if ((h[1] & 1) != 0) return ms.ToArray();
        }
    }

    static bool ReadFull(Stream s, byte[] b, int n)
    {
        for (int got = 0, k; got < n; got += k)
            if ((k = s.Read(b, got, n - got)) <= 0) return false;
        return true;
    }

    // Writes a tabular result in packets of the negotiated size.
    static void Send(Stream s, byte[] data, int size)
    {
        int off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(size - 8, data.Length - off);
            var pk = new byte[n + 8];
            pk[0] = 4;
            pk[1] = (byte)(off + n >= data.Length ? 1 : 0);
            pk[2] = (byte)((n + 8) >> 8);
            pk[3] = (byte)(n + 8);
            // Every connection reports session id 51, while SQL Server gives each session its own
            // id.
            pk[5] = 51;
            pk[6] = id++;
            Buffer.BlockCopy(data, off, pk, 8, n);
            s.Write(pk, 0, pk.Length);
            off += n;
        } while (off < data.Length);
        s.Flush();
    }

    // ---------------------------------------------------------------- requests

    static void PreLogin(MemoryStream o)
    {
        // VERSION (6 bytes at offset 11), ENCRYPTION = ENCRYPT_NOT_SUP (at offset 17), terminator.
        o.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2 });
    }

    /// <summary>
    /// Any login is accepted: credentials are not checked and the requested database need not
    /// exist, unlike SQL Server, which refuses a bad login or an unknown database.
    /// </summary>
    static int Login(MemoryStream o, byte[] p)
    {
        int size = BitConverter.ToInt32(p, 8);
        if (size < 512 || size > 32767) size = 4096;
        string db = Ucs2(p, BitConverter.ToUInt16(p, 68), BitConverter.ToUInt16(p, 70));
        EnvChange(o, 1, db == "" ? "master" : db, "master");
        o.WriteByte(0xE3); U16(o, 8); o.WriteByte(7); o.WriteByte(5); o.Write(Collation); o.WriteByte(0);
        const string prog = "Microsoft SQL Server";
        o.WriteByte(0xAD); U16(o, 1 + 4 + 1 + prog.Length * 2 + 4);
        o.WriteByte(1); o.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar(o, prog); o.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        EnvChange(o, 4, size.ToString(Inv), "4096");
        Done(o, 0xFD, 0, 0, 0);
        return size;
    }

    static void Batch(MemoryStream o, byte[] p)
    {
        int h = BitConverter.ToInt32(p, 0); // ALL_HEADERS total length
        Execute(o, Encoding.Unicode.GetString(p, h, p.Length - h), new List<KeyValuePair<string, object>>(), false);
    }

    static void Rpc(MemoryStream o, byte[] p)
    {
        int pos = BitConverter.ToInt32(p, 0);
        int nl = BitConverter.ToUInt16(p, pos);
        pos += 2;
        string proc = "sp_executesql";
        if (nl == 0xFFFF) { if (BitConverter.ToUInt16(p, pos) != 10) proc = "#" + BitConverter.ToUInt16(p, pos); pos += 2; }
        else { proc = Ucs2(p, pos, nl); pos += nl * 2; }
        pos += 2; // option flags
        var args = new List<KeyValuePair<string, object>>();
        string missing = null, err = null;
        try
        {
            while (pos < p.Length && p[pos] < 0x80)
            {
                string name = Ucs2(p, pos + 1, p[pos]);
                pos += 1 + p[pos] * 2;
                byte flags = p[pos++];
                object v = ReadValue(p, ref pos);
                if ((flags & 2) != 0 && v == null) missing ??= name; // fDefaultValue: C# null, not DBNull
                args.Add(new KeyValuePair<string, object>(name, v));
            }
        }
        catch (Exception e) { err = e.Message; }
        // Only sp_executesql can be called; any other procedure is reported as not found, whereas
        // SQL Server runs existing stored procedures.
        err ??= !proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) ? "Could not find stored procedure '" + proc + "'."
            : args.Count < 1 || !(args[0].Value is string) ? "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied."
            : missing == null ? null
            : "The parameterized query '(" + (args.Count > 1 ? args[1].Value : "") + ")" + args[0].Value + "' expects the parameter '" + missing + "', which was not supplied.";
        if (err != null)
        {
            Error(o, err);
            o.WriteByte(0x79); I32(o, -6);
            Done(o, 0xFE, 2, 0, 0);
            return;
        }
        // The parameter declaration string in args[1] is skipped: values are bound as the long,
        // double or string that ReadValue produced, whereas SQL Server converts each one to its
        // declared type.
        Execute(o, (string)args[0].Value, args.GetRange(Math.Min(2, args.Count), Math.Max(0, args.Count - 2)), true);
    }

    // Runs each statement of a batch and writes its results, ending with DONE (batch) or
    // DONEINPROC..., RETURNSTATUS, DONEPROC (RPC).
    static void Execute(MemoryStream o, string sql, List<KeyValuePair<string, object>> ps, bool rpc)
    {
        List<string> sts = Split(sql);
        bool failed = false;
        byte tok = (byte)(rpc ? 0xFF : 0xFD);
        for (int i = 0; i < sts.Count && !failed; i++)
        {
            int more = rpc || i < sts.Count - 1 ? 1 : 0;
            try
            {
                Result r = Run(sts[i], ps);
                if (r.Names != null) WriteRows(o, r);
                Done(o, tok, more | (r.Count >= 0 ? 0x10 : 0), r.Cmd, Math.Max(0, r.Count));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message + "\n  in: " + sts[i].Trim());
                // The remaining statements of the batch are skipped after an error, while SQL
                // Server goes on after many statement-level errors, such as constraint violations.
                failed = true;
                Error(o, e.Message);
                Done(o, tok, (rpc ? 1 : 0) | 2, 0, 0);
            }
        }
        if (rpc) { o.WriteByte(0x79); I32(o, failed ? -6 : 0); Done(o, 0xFE, failed ? 2 : 0, 0, 0); }
        else if (sts.Count == 0) Done(o, 0xFD, 0, 0, 0);
    }

    static readonly Dictionary<byte, (byte Type, int Len)> FixedTypes = new()
    {
        [0x30] = (0x26, 1), [0x34] = (0x26, 2), [0x38] = (0x26, 4), [0x7F] = (0x26, 8), [0x32] = (0x68, 1),
        [0x3B] = (0x6D, 4), [0x3E] = (0x6D, 8), [0x7A] = (0x6E, 4), [0x3C] = (0x6E, 8), [0x3A] = (0x6F, 4), [0x3D] = (0x6F, 8),
    };

    // Reads TYPE_INFO and value of an RPC parameter; returns long, double, string or null.
    static object ReadValue(byte[] p, ref int pos)
    {
        byte t = p[pos++];
        int len;
        if (t == 0x1F) return null;
        if (FixedTypes.TryGetValue(t, out var f)) { t = f.Type; len = f.Len; }
        else if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6E || t == 0x6F) { pos++; len = p[pos++]; }
        else if (t == 0x28 || t == 0x2A)
        {
            int scale = t == 0x2A ? p[pos++] : 0;
            len = p[pos++];
            if (len == 0) return null;
            long time = 0;
            for (int k = 0; k < len - 3; k++) time |= (long)p[pos + k] << (8 * k);
            int days = p[pos + len - 3] | p[pos + len - 2] << 8 | p[pos + len - 1] << 16;
            pos += len;
            DateTime d = DateTime.MinValue.AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
            return t == 0x28 ? d.ToString("yyyy-MM-dd", Inv) : Fmt(d);
        }
        else if (t == 0xA7 || t == 0xAF || t == 0xE7 || t == 0xEF)
        {
            int max = BitConverter.ToUInt16(p, pos);
            pos += 7; // max length, collation
            byte[] data;
            if (max == 0xFFFF)
            {
                ulong total = BitConverter.ToUInt64(p, pos);
                pos += 8;
                if (total == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (int n; (n = BitConverter.ToInt32(p, pos)) != 0; pos += 4 + n) ms.Write(p, pos + 4, n);
                pos += 4;
                data = ms.ToArray();
            }
            else
            {
                len = BitConverter.ToUInt16(p, pos);
                pos += 2;
                if (len == 0xFFFF) return null;
                data = new byte[len];
                Buffer.BlockCopy(p, pos, data, 0, len);
                pos += len;
            }
            // Non-Unicode parameters are always decoded as code page 936 and the collation sent
            // with them is ignored, whereas SQL Server uses that collation to choose the code
            // page.
            return t >= 0xE7 ? Encoding.Unicode.GetString(data) : Gbk.GetString(data);
        }
        else throw new NotSupportedException("parameter type 0x" + t.ToString("X2") + " is not supported");
        if (len == 0) return null;
        int at = pos;
        pos += len;
        switch (t)
        {
            case 0x26: return len == 1 ? p[at] : len == 2 ? BitConverter.ToInt16(p, at) : len == 4 ? BitConverter.ToInt32(p, at) : BitConverter.ToInt64(p, at);
            case 0x68: return p[at] != 0 ? 1L : 0L;
            case 0x6D: return len == 4 ? BitConverter.ToSingle(p, at) : BitConverter.ToDouble(p, at);
            case 0x6E:
                long m = len == 4 ? BitConverter.ToInt32(p, at) : (long)BitConverter.ToInt32(p, at) << 32 | BitConverter.ToUInt32(p, at + 4);
                return (double)(m / 10000m);
            default: // 0x6F DATETIMN: days since 1900 + 1/300 s, or smalldatetime days + minutes
                DateTime b = new DateTime(1900, 1, 1);
                return Fmt(len == 4 ? b.AddDays(BitConverter.ToUInt16(p, at)).AddMinutes(BitConverter.ToUInt16(p, at + 2))
                                    : b.AddDays(BitConverter.ToInt32(p, at)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(p, at + 4) * 10 / 3.0)));
        }
    }

    // ---------------------------------------------------------------- results

    class Result { public string[] Names; public char[] Kinds; public List<object[]> Rows = new(); public long Count = -1; public int Cmd; }

    static Result Run(string sql, List<KeyValuePair<string, object>> ps)
    {
        var r = new Result();
        string w = Regex.Match(sql, @"^(\s|--[^\n]*)*(\w*)").Groups[2].Value.ToLowerInvariant();
        r.Cmd = w == "select" ? 0xC1 : w == "insert" ? 0xC3 : w == "delete" ? 0xC4 : w == "update" ? 0xC5 : 0;
        // All connections share one SQLite connection under this lock, so statements run one at a
        // time, unlike SQL Server's concurrent sessions; a transaction begun by one client
        // therefore also covers the statements of every other client.
        lock (Db)
        {
            using var cmd = Db.CreateCommand();
            cmd.CommandText = Translate(sql);
            if (ps != null) foreach (var kv in ps) cmd.Parameters.AddWithValue(kv.Key, kv.Value ?? DBNull.Value);
            using var rd = cmd.ExecuteReader();
            int n = rd.FieldCount;
            if (n == 0)
            {
                if (r.Cmd > 0xC1) r.Count = rd.RecordsAffected;
                return r;
            }
            r.Names = new string[n];
            r.Kinds = new char[n];
            var decl = new string[n];
            for (int i = 0; i < n; i++)
            {
                r.Names[i] = rd.GetName(i);
                try { decl[i] = rd.GetDataTypeName(i).ToUpperInvariant(); } catch (Exception) { decl[i] = ""; }
            }
            while (rd.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                r.Rows.Add(row);
            }
            r.Count = r.Rows.Count;
            for (int i = 0; i < n; i++)
            {
                bool anyInt = false, anyReal = false, other = false, big = false;
                foreach (object[] row in r.Rows)
                {
                    object v = row[i];
                    if (v is long) anyInt = true;
                    else if (v is double) anyReal = true;
                    else if (v != null) { other = true; big |= Text(v).Length > 4000; }
                }
                r.Kinds[i] = other ? (big ? 'S' : 's') : anyReal ? 'f' : anyInt || decl[i].Contains("INT") ? 'i' : 's';
            }
        }
        return r;
    }

    static string Text(object v) => v is byte[] b ? Convert.ToHexString(b) : Convert.ToString(v, Inv);

    // COLMETADATA and ROW tokens: integers as INTN(8), reals as FLTN(8), the rest as NVARCHAR(4000) or NVARCHAR(max).
    static void WriteRows(MemoryStream o, Result r)
    {
        // Columns are typed from the values returned, only as bigint, float or nvarchar, so dates
        // come back as strings and decimals as bigint or float, unlike SQL Server, which sends
        // each column's declared type.
        o.WriteByte(0x81);
        U16(o, r.Names.Length);
        for (int i = 0; i < r.Names.Length; i++)
        {
            I32(o, 0);
            U16(o, 1); // nullable
            char k = r.Kinds[i];
            if (k == 'i') { o.WriteByte(0x26); o.WriteByte(8); }
            else if (k == 'f') { o.WriteByte(0x6D); o.WriteByte(8); }
            else { o.WriteByte(0xE7); U16(o, k == 'S' ? 0xFFFF : 8000); o.Write(Collation); }
            BVarchar(o, r.Names[i]);
        }
        foreach (object[] row in r.Rows)
        {
            o.WriteByte(0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                object v = row[i];
                char k = r.Kinds[i];
                if (k == 'i' || k == 'f')
                {
                    if (v == null) { o.WriteByte(0); continue; }
                    o.WriteByte(8);
                    o.Write(k == 'i' ? BitConverter.GetBytes((long)v) : BitConverter.GetBytes(Convert.ToDouble(v)));
                }
                else if (v == null) { if (k == 'S') I64(o, -1); else U16(o, 0xFFFF); }
                else
                {
                    byte[] b = Encoding.Unicode.GetBytes(Text(v));
                    if (k == 'S') { I64(o, b.Length); if (b.Length > 0) { I32(o, b.Length); o.Write(b); } I32(o, 0); }
                    else { U16(o, b.Length); o.Write(b); }
                }
            }
        }
    }

    static void Done(MemoryStream o, byte token, int status, int cmd, long count)
    {
        o.WriteByte(token); U16(o, status); U16(o, cmd); I64(o, count);
    }

    static void Error(MemoryStream o, string msg)
    {
        if (msg.Length > 4000) msg = msg.Substring(0, 4000);
        const string server = "SqlServerStub";
        o.WriteByte(0xAA);
        U16(o, 4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + 4);
        I32(o, 50000); o.WriteByte(1); o.WriteByte(16);
        U16(o, msg.Length); o.Write(Encoding.Unicode.GetBytes(msg));
        BVarchar(o, server); o.WriteByte(0); I32(o, 1);
    }

    static void EnvChange(MemoryStream o, byte type, string now, string old)
    {
        o.WriteByte(0xE3); U16(o, 3 + 2 * (now.Length + old.Length));
        o.WriteByte(type); BVarchar(o, now); BVarchar(o, old);
    }

    static void BVarchar(MemoryStream o, string s) { o.WriteByte((byte)s.Length); o.Write(Encoding.Unicode.GetBytes(s)); }
    static void U16(MemoryStream o, int v) { o.WriteByte((byte)v); o.WriteByte((byte)(v >> 8)); }
    static void I32(MemoryStream o, int v) => o.Write(BitConverter.GetBytes(v));
    static void I64(MemoryStream o, long v) => o.Write(BitConverter.GetBytes(v));
    static string Ucs2(byte[] p, int at, int chars) => Encoding.Unicode.GetString(p, at, chars * 2);

    // ---------------------------------------------------------------- T-SQL to SQLite

    // Length of the string literal, [identifier], "identifier" or -- comment starting at i, or 0.
    static int Quoted(string s, int i)
    {
        char c = s[i];
        if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
        {
            int e = s.IndexOf('\n', i);
            return (e < 0 ? s.Length : e) - i;
        }
        char end = c == '\'' ? '\'' : c == '"' ? '"' : c == '[' ? ']' : '\0';
        if (end == '\0') return 0;
        int j = i + 1;
        while (j < s.Length)
        {
            if (s[j] == end)
            {
                if (end == '\'' && j + 1 < s.Length && s[j + 1] == '\'') { j += 2; continue; }
                break;
            }
            j++;
        }
        return Math.Min(j + 1, s.Length) - i;
    }

    static readonly Regex NewStatement = new(@"\G\s*(create|insert|update|delete|drop|alter|select)\b", RegexOptions.IgnoreCase);
    static readonly Regex ContinuesSelect = new(@"(\b(union|all|except|intersect)\s*$)|^\s*insert\b(?![\s\S]*\bvalues\b)", RegexOptions.IgnoreCase);

    // Splits a batch into statements at ';' and at line breaks before a statement keyword.
    static List<string> Split(string s)
    {
        var list = new List<string>();
        var cur = new StringBuilder();
        int depth = 0;
        void Add()
        {
            string st = cur.ToString();
            if (Regex.Replace(st, @"--[^\n]*", "").Trim().Length > 0) list.Add(st);
            cur.Clear();
        }
        for (int i = 0; i < s.Length;)
        {
            int q = Quoted(s, i);
            if (q > 0) { cur.Append(s, i, q); i += q; continue; }
            char c = s[i];
            if (c == '(') depth++;
            if (c == ')') depth--;
            if (c == ';' && depth == 0) { Add(); i++; continue; }
            if (c == '\n' && depth == 0)
            {
                Match m = NewStatement.Match(s, i + 1);
                if (m.Success && (!m.Groups[1].Value.Equals("select", StringComparison.OrdinalIgnoreCase) ||
                                  !ContinuesSelect.IsMatch(cur.ToString())))
                    Add();
            }
            cur.Append(c);
            i++;
        }
        Add();
        return list;
    }

    static readonly Regex Identity = new(@"\G\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s+primary\s+key", RegexOptions.IgnoreCase);
    static readonly Regex TopN = new(@"\G\s+(\d+)\b", RegexOptions.IgnoreCase);
    static readonly Regex Paren = new(@"\G\s*\(");
    static readonly Regex FirstArg = new(@"\G\s*\(([^,()]*(\([^()]*\))?[^,()]*),", RegexOptions.IgnoreCase);

    // Rewrites one statement outside literals: isnull -> ifnull, + -> ||, select top N -> limit N,
    // convert/datename/dateadd -> ts_* functions with the type or date part quoted, int identity -> autoincrement.
    static string Translate(string s)
    {
        var o = new StringBuilder();
        var limits = new List<string> { null }; // pending LIMIT per parenthesis depth
        string prev = "";
        for (int i = 0; i < s.Length;)
        {
            int q = Quoted(s, i);
            if (q > 0) { o.Append(s, i, q); i += q; prev = ""; continue; }
            char c = s[i];
            if (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#')
            {
                int j = i;
                while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++;
                string w = s.Substring(i, j - i), lw = w.ToLowerInvariant();
                Match m;
                if (lw == "isnull" && Paren.IsMatch(s, j)) o.Append("ifnull");
                else if (lw == "top" && (prev == "select" || prev == "distinct") && (m = TopN.Match(s, j)).Success)
                {
                    limits[^1] = m.Groups[1].Value;
                    j += m.Length;
                }
                else if ((lw == "convert" || lw == "datename" || lw == "dateadd") && (m = FirstArg.Match(s, j)).Success)
                {
                    o.Append("ts_").Append(lw).Append("('").Append(m.Groups[1].Value.Trim()).Append("',");
                    limits.Add(null);
                    j += m.Length;
                }
                else if (lw == "int" && (m = Identity.Match(s, j)).Success)
                {
                    o.Append("integer primary key autoincrement");
                    j += m.Length;
                }
                else o.Append(w);
                prev = lw;
                i = j;
                continue;
            }
            if (!char.IsWhiteSpace(c)) prev = "";
            if (c == '(') limits.Add(null);
            if (c == ')' && limits.Count > 1)
            {
                if (limits[^1] != null) o.Append(" limit ").Append(limits[^1]);
                limits.RemoveAt(limits.Count - 1);
            }
            o.Append(c == '+' ? "||" : c.ToString());
            i++;
        }
        if (limits[0] != null) o.Append(" limit ").Append(limits[0]);
        return o.ToString();
    }

    // ---------------------------------------------------------------- date functions

    static string Fmt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss", Inv);

    static bool Null(object v) => v == null || v is DBNull;

    static bool TryDate(object v, out DateTime d)
    {
        bool ok = DateTime.TryParse(Text(v).Trim(), Inv, DateTimeStyles.NoCurrentDateDefault, out d);
        if (ok && d.Date == DateTime.MinValue) d = new DateTime(1900, 1, 1) + d.TimeOfDay; // a time only
        return ok;
    }

    static DateTime Date(object v) =>
        TryDate(v, out DateTime d) ? d : throw new Exception("Conversion failed when converting date and/or time from character string.");

    // convert(type, expr[, style]) for datetime, (var)char(n) with styles 108/120/23, and int.
    static object ConvertFn(object[] a)
    {
        string type = ((string)a[0]).ToLowerInvariant().Replace(" ", "");
        if (Null(a[1])) return null;
        // Date conversions give 'yyyy-MM-dd HH:mm:ss' text rather than a datetime value, so
        // milliseconds are dropped.
        if (type.StartsWith("date") || type == "smalldatetime") return Fmt(Date(a[1]));
        if (type == "int" || type == "bigint") return Convert.ToInt64(a[1], Inv);
        Match m = Regex.Match(type, @"^n?(var)?char(\((\d+)\))?$");
        // Other targets, such as decimal or float, raise an error here, while SQL Server converts
        // to them.
        if (!m.Success) throw new Exception("convert to " + type + " is not supported");
        long style = a.Length > 2 && !Null(a[2]) ? Convert.ToInt64(a[2], Inv) : -1;
        string s = Text(a[1]);
        // Only date styles 108, 120 and 23 are handled; SQL Server supports many more.
        if (style >= 0 && !(a[1] is long || a[1] is double) && TryDate(a[1], out DateTime d))
            s = d.ToString(style == 108 ? "HH:mm:ss" : style == 120 ? "yyyy-MM-dd HH:mm:ss" : style == 23 ? "yyyy-MM-dd"
                : throw new Exception("convert style " + style + " is not supported"), Inv);
        int n = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 30;
        if (s.Length > n) s = s.Substring(0, n);
        return m.Groups[1].Success ? s : s.PadRight(n);
    }

    // datename(part, x): weekday in Simplified Chinese, numeric parts as integers.
    static object DateNameFn(object[] a)
    {
        if (Null(a[1])) return null;
        DateTime d = Date(a[1]);
        switch (((string)a[0]).ToLowerInvariant())
        {
            // Weekday names are always Chinese, whereas SQL Server's DATENAME follows the session
            // language.
            case "weekday": case "dw": return "星期" + "日一二三四五六"[(int)d.DayOfWeek];
            // These parts come back as integers, while SQL Server's DATENAME always returns a
            // character string.
            case "year": case "yy": case "yyyy": return (long)d.Year;
            case "month": case "mm": case "m": return (long)d.Month;
            case "day": case "dd": case "d": return (long)d.Day;
            case "hour": case "hh": return (long)d.Hour;
            case "minute": case "mi": case "n": return (long)d.Minute;
            case "second": case "ss": case "s": return (long)d.Second;
            default: throw new Exception("datename part " + a[0] + " is not supported");
        }
    }

    // dateadd(part, n, x) as 'yyyy-MM-dd HH:mm:ss'.
    static object DateAddFn(object[] a)
    {
        if (Null(a[1]) || Null(a[2])) return null;
        int n = (int)Convert.ToDouble(a[1], Inv);
        DateTime d = Date(a[2]);
        switch (((string)a[0]).ToLowerInvariant())
        {
            case "year": case "yy": case "yyyy": return Fmt(d.AddYears(n));
            case "month": case "mm": case "m": return Fmt(d.AddMonths(n));
            case "day": case "dd": case "d": return Fmt(d.AddDays(n));
            case "hour": case "hh": return Fmt(d.AddHours(n));
            case "minute": case "mi": case "n": return Fmt(d.AddMinutes(n));
            case "second": case "ss": case "s": return Fmt(d.AddSeconds(n));
            // Parts such as week, quarter and millisecond are not handled here, though SQL
            // Server's DATEADD accepts them.
            default: throw new Exception("dateadd part " + a[0] + " is not supported");
        }
    }
}
