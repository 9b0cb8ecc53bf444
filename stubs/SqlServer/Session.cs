// One client connection of the stand-in: TDS packets in, PostgreSQL calls, TDS tokens out.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

sealed class Session
{
    readonly TcpClient tcp;
    readonly NetworkStream net;
    readonly string pgConnString;
    readonly int id;
    int packetSize = 4096;
    NpgsqlConnection pg;
    NpgsqlTransaction tx;
    long txId;
    bool closeAfterReply;

    sealed class Param { public string Name; public byte Status; public TdsType Type; public object Value; public int Ordinal; }
    sealed class ResultSet { public string[] Names; public uint[] Oids; public List<object[]> Rows = new(); }

    static readonly Regex BackupRx = new(@"^\s*BACKUP\s+DATABASE\s+\[?([^\s\]]+)\]?\s+TO\s+DISK\s*=\s*N?'((?:[^']|'')*)'",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public Session(TcpClient client, string pgConn, int sessionId)
    {
        tcp = client; net = client.GetStream(); pgConnString = pgConn; id = sessionId;
    }

    void Log(string what)
    {
        what = what.Replace('\r', ' ').Replace('\n', ' ');
        Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} [{id}] {(what.Length > 160 ? what.Substring(0, 160) + "..." : what)}");
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var (type, status, data) = ReadMessage();
                if (data == null) break;
                if ((status & 0x18) != 0) ResetConnection();
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    // The password in the LOGIN7 record is never read, so any user name is
                    // accepted once the PostgreSQL connection opens. SQL Server, by contrast,
                    // authenticates the login and fails it with error 18456 on a bad password.
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Batch(data); break;
                    case 0x03: Rpc(data); break;
                    case 0x0E: TransactionRequest(data); break;
                    case 0x06: Log("ATTENTION"); var w = new W(); w.Done(0xFD, 0x20, 0, 0); Send(w); break;
                    default: Log($"unsupported packet type {type}; closing"); return;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Log("session ended by error: " + e); }
        finally
        {
            try { pg?.Dispose(); } catch { }
            tcp.Close();
        }
    }

    // ---- packets ----

    bool ReadFull(byte[] buf)
    {
        for (int off = 0, n; off < buf.Length; off += n)
            if ((n = net.Read(buf, off, buf.Length - off)) == 0) return false;
        return true;
    }

    (byte type, byte status, byte[] data) ReadMessage()
    {
        var ms = new MemoryStream();
        var hdr = new byte[8];
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (!ReadFull(hdr)) return (0, 0, null);
            var body = new byte[(hdr[2] << 8 | hdr[3]) - 8];
            if (!ReadFull(body)) return (0, 0, null);
            if (first) { type = hdr[0]; status = hdr[1]; }
            ms.Write(body);
            if ((hdr[1] & 0x01) != 0) return (type, status, ms.ToArray());
        }
    }

    void Send(W w)
    {
        var data = w.ToArray();
        int max = packetSize - 8, off = 0;
        byte packetId = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var p = new byte[n + 8];
            p[0] = 0x04; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[4] = (byte)(id >> 8); p[5] = (byte)id; p[6] = packetId++;
            Buffer.BlockCopy(data, off, p, 8, n);
            net.Write(p, 0, p.Length);
            off += n;
        } while (off < data.Length);
        if (closeAfterReply) throw new IOException("PostgreSQL connection lost");
    }

    // ---- pre-login and login ----

    void PreLogin()
    {
        // The client's PRELOGIN options are never parsed, and the reply is always the same:
        // encryption not supported and MARS off. SQL Server negotiates these options from what the
        // client sends.
        Log("PRELOGIN");
        // options: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID (empty), MARS (off)
        var opts = new (byte token, byte[] data)[]
        {
            (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 })
        };
        var w = new W();
        int offset = opts.Length * 5 + 1;
        foreach (var (token, data) in opts)
        {
            w.U8(token); w.U8(offset >> 8); w.U8(offset); w.U8(data.Length >> 8); w.U8(data.Length);
            offset += data.Length;
        }
        w.U8(0xFF);
        foreach (var o in opts) w.Bytes(o.data);
        Send(w);
    }

    bool Login(byte[] d)
    {
        string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        int requested = BitConverter.ToInt32(d, 8);
        string user = Field(40), db = Field(68);
        Log($"LOGIN user={user} database={db}");
        var w = new W();
        try
        {
            pg = new NpgsqlConnection(pgConnString);
            pg.Open();
        }
        catch (Exception e)
        {
            w.Sized(0xAA, b => { b.I32(18456); b.U8(1); b.U8(14); b.UsVarChar("Login failed: " + e.Message); b.BVarChar(Tds.ServerName); b.BVarChar(""); b.I32(1); });
            w.Done(0xFD, 0x02, 0, 0);
            Send(w);
            return false;
        }
        if (db == "") db = pg.Database;
        int size = requested < 512 ? 4096 : Math.Min(requested, 32767);
        w.EnvChange(1, db, "master");
        w.EnvChangeBin(7, Tds.Collation, new byte[0]);
        w.EnvChange(2, "us_english", "");
        w.Sized(0xAD, b =>
        {
            b.U8(1); b.U8(0x74); b.U8(0x00); b.U8(0x00); b.U8(0x04); // SQL interface, TDS 7.4
            b.BVarChar("Microsoft SQL Server"); b.U8(15); b.U8(0); b.U8(0x07); b.U8(0xD0);
        });
        w.EnvChange(4, size.ToString(), packetSize.ToString());
        w.Done(0xFD, 0, 0, 0);
        Send(w);
        packetSize = size;
        return true;
    }

    void ResetConnection()
    {
        // Only an open transaction is rolled back here. SQL Server's connection reset also
        // restores SET options, drops temporary tables and clears other session state.
        if (tx == null) return;
        Log("RESETCONNECTION: rolling back the open transaction");
        try { tx.Rollback(); } catch (Exception e) { Log("rollback on reset failed: " + e.Message); }
        tx = null;
    }

    // ---- transactions ----

    void TransactionRequest(byte[] d)
    {
        var r = new R(d);
        r.SkipAllHeaders();
        int request = r.U16();
        var w = new W();
        var desc = BitConverter.GetBytes(txId);
        try
        {
            switch (request)
            {
                case 5: // TM_BEGIN_XACT
                    Log("TM BEGIN");
                    tx ??= pg.BeginTransaction();
                    desc = BitConverter.GetBytes(++txId);
                    w.EnvChangeBin(8, desc, new byte[0]);
                    break;
                case 7: // TM_COMMIT_XACT
                    Log("TM COMMIT");
                    try { tx?.Commit(); } finally { tx = null; w.EnvChangeBin(9, new byte[0], desc); }
                    break;
                case 8: // TM_ROLLBACK_XACT
                    Log("TM ROLLBACK");
                    try { tx?.Rollback(); } finally { tx = null; w.EnvChangeBin(10, new byte[0], desc); }
                    break;
                // Other transaction manager requests, such as saving a transaction point, are
                // answered with a successful DONE even though nothing happens. SQL Server carries
                // them out.
                default:
                    Log($"TM request {request} (ignored)");
                    break;
            }
            w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) { Error(w, e, ""); w.Done(0xFD, 0x02, 0, 0); }
        Send(w);
    }

    // ---- SQL batch ----

    void Batch(byte[] d)
    {
        var r = new R(d);
        r.SkipAllHeaders();
        // The batch text goes to PostgreSQL unchanged, so only SQL that PostgreSQL accepts will
        // run. SQL Server would parse it as T-SQL.
        string sql = r.Str(r.Left / 2);
        Log("BATCH " + sql.Trim());
        var w = new W();
        try
        {
            var m = BackupRx.Match(sql);
            if (m.Success) { Backup(m.Groups[1].Value, m.Groups[2].Value.Replace("''", "'")); w.Done(0xFD, 0, 0, 0); }
            else
            {
                var sets = Execute(sql, new List<NpgsqlParameter>(), out int affected);
                foreach (var rs in sets) WriteResultSet(w, rs, 0xFD);
                w.Done(0xFD, affected >= 0 ? 0x10 : 0, 0, Math.Max(affected, 0));
            }
        }
        catch (Exception e) { w = new W(); Error(w, e, ""); w.Done(0xFD, 0x02, 0, 0); }
        Send(w);
    }

    void Backup(string db, string file)
    {
        file = file.Replace('\\', '/');
        while (file.Contains("//")) file = file.Replace("//", "/");
        // BACKUP DATABASE is answered by running pg_dump, which writes a plain SQL script to the
        // path. SQL Server writes its own backup format instead.
        Log($"  pg_dump of {db} into {file}");
        var b = new NpgsqlConnectionStringBuilder(pgConnString);
        var psi = new ProcessStartInfo("/usr/bin/pg_dump") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        psi.ArgumentList.Add($"--dbname=postgresql://{Uri.EscapeDataString(b.Username ?? "")}@{b.Host}:{b.Port}/{Uri.EscapeDataString(db)}");
        psi.ArgumentList.Add("-f");
        psi.ArgumentList.Add(file);
        psi.Environment["PGPASSWORD"] = b.Password ?? "";
        using var p = Process.Start(psi);
        var stdout = p.StandardOutput.ReadToEndAsync();
        string err = p.StandardError.ReadToEnd();
        p.WaitForExit();
        stdout.Wait();
        if (p.ExitCode != 0) throw new Exception($"BACKUP DATABASE failed: {err.Trim()}");
    }

    // ---- RPC ----

    void Rpc(byte[] d)
    {
        var r = new R(d);
        r.SkipAllHeaders();
        int nameLen = r.U16();
        string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "sp_id") : r.Str(nameLen);
        proc = proc.Split('.').Last().Trim('[', ']', '"');
        var w = new W();
        try
        {
            r.U16(); // option flags
            var ps = new List<Param>();
            while (!r.End)
            {
                var p = new Param { Ordinal = ps.Count, Name = r.BVarChar(), Status = r.U8() };
                p.Type = TdsType.Read(r);
                p.Value = p.Type.ReadValue(r);
                ps.Add(p);
            }
            var outputs = new List<(Param p, object value)>();
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) ExecuteSql(w, ps);
            else outputs = CallProcedure(w, proc, ps);
            // The return status is always 0, whatever the function did. SQL Server sends the value
            // the procedure returned.
            w.U8(0x79); w.I32(0); // RETURNSTATUS 0
            foreach (var (p, v) in outputs) WriteReturnValue(w, p, v);
            w.Done(0xFE, 0, 0xE0, 0);
        }
        catch (Exception e) { w = new W(); Error(w, e, proc); w.Done(0xFE, 0x02, 0xE0, 0); }
        Send(w);
    }

    static string Ident(string s) => "\"" + s.Replace("\"", "\"\"") + "\"";
    static string PlainName(string n) => n.TrimStart('@').ToLowerInvariant();

    static NpgsqlParameter ToPg(object v) => v is byte[] b
        ? new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Bytea, Value = b }
        : new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = v ?? DBNull.Value };

    List<(Param, object)> CallProcedure(W w, string proc, List<Param> ps)
    {
        var args = new List<string>();
        var values = new List<NpgsqlParameter>();
        foreach (var p in ps)
        {
            if ((p.Status & 0x02) != 0) continue; // "default": leave it to the function's DEFAULT
            values.Add(ToPg(p.Value));
            args.Add(p.Name == "" ? $"${values.Count}" : $"{Ident(PlainName(p.Name))} => ${values.Count}");
        }
        string sql = $"SELECT * FROM {Ident(proc.ToLowerInvariant())}({string.Join(", ", args)})";
        Log($"RPC {proc} -> {sql}  [{string.Join(", ", ps.Select(p => p.Name + "=" + Show(p.Value)))}]");
        var sets = Execute(sql, values, out _);
        var outputs = new List<(Param, object)>();
        var outs = ps.Where(p => (p.Status & 0x01) != 0).ToList();
        if (outs.Count == 0)
        {
            foreach (var rs in sets) WriteResultSet(w, rs, 0xFF);
            return outputs;
        }
        var set = sets.FirstOrDefault();
        var row = set?.Rows.FirstOrDefault();
        for (int k = 0; k < outs.Count; k++)
        {
            int col = -1;
            if (set != null)
            {
                col = Array.FindIndex(set.Names, n => n.Equals(PlainName(outs[k].Name), StringComparison.OrdinalIgnoreCase));
                if (col < 0 && outs.Count == 1 && set.Names.Length == 1) col = 0;
            }
            outputs.Add((outs[k], row != null && col >= 0 ? row[col] : null));
        }
        return outputs;
    }

    static string Show(object v) => v == null ? "NULL" : v is byte[] b ? $"<{b.Length} bytes>" : v.ToString().Length > 40 ? v.ToString().Substring(0, 40) + "..." : v.ToString();

    void ExecuteSql(W w, List<Param> ps)
    {
        string stmt = ps.Count > 0 ? ps[0].Value as string ?? "" : "";
        var user = ps.Skip(1).Where(p => p.Name != "" && !p.Name.Equals("@params", StringComparison.OrdinalIgnoreCase)).ToList();
        var used = new List<Param>();
        string sql = MapParameters(stmt, user, used);
        Log($"RPC sp_executesql {sql}  [{string.Join(", ", used.Select(p => p.Name + "=" + Show(p.Value)))}]");
        var sets = Execute(sql, used.Select(p => ToPg(p.Value)).ToList(), out int affected);
        foreach (var rs in sets) WriteResultSet(w, rs, 0xFF);
        w.Done(0xFF, affected >= 0 ? 0x10 : 0, 0, Math.Max(affected, 0));
    }

    static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c is '_' or '@' or '#' or '$';

    /// <summary>Replaces @name references of the given parameters by $n (numbered by first use), outside '...' literals.</summary>
    static string MapParameters(string sql, List<Param> ps, List<Param> used)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length;)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 >= sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
                j = Math.Min(j + 1, sql.Length);
                sb.Append(sql, i, j - i); i = j; continue;
            }
            if (c == '@' && (i == 0 || !IsIdentChar(sql[i - 1])))
            {
                int j = i + 1;
                while (j < sql.Length && IsIdentChar(sql[j])) j++;
                string name = sql.Substring(i + 1, j - i - 1);
                var p = ps.FirstOrDefault(x => x.Name.TrimStart('@').Equals(name, StringComparison.OrdinalIgnoreCase));
                if (p != null)
                {
                    if (!used.Contains(p)) used.Add(p);
                    sb.Append('$').Append(used.IndexOf(p) + 1);
                    i = j; continue;
                }
            }
            sb.Append(c); i++;
        }
        return sb.ToString();
    }

    void WriteReturnValue(W w, Param p, object value)
    {
        var t = p.Type.ForOutput();
        if (t.Type is TdsType.DECIMALN or TdsType.NUMERICN) { t.Prec = 38; t.Scale = DecimalScale(new[] { value }); }
        w.U8(0xAC);
        w.U16(p.Ordinal);
        w.BVarChar(p.Name);
        w.U8(0x01); // output parameter
        w.I32(0);   // user type
        w.U16(0x0001);
        t.WriteInfo(w);
        t.WriteValue(w, value);
    }

    // ---- PostgreSQL execution and results ----

    List<ResultSet> Execute(string sql, List<NpgsqlParameter> values, out int affected)
    {
        var sets = new List<ResultSet>();
        using var cmd = new NpgsqlCommand(sql, pg) { CommandTimeout = 0 };
        foreach (var v in values) cmd.Parameters.Add(v);
        using (var rd = cmd.ExecuteReader())
        {
            do
            {
                if (rd.FieldCount == 0) continue;
                var rs = new ResultSet
                {
                    Names = Enumerable.Range(0, rd.FieldCount).Select(rd.GetName).ToArray(),
                    Oids = Enumerable.Range(0, rd.FieldCount).Select(rd.GetDataTypeOID).ToArray()
                };
                while (rd.Read())
                {
                    var row = new object[rd.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                    rs.Rows.Add(row);
                }
                if (!(rs.Oids.Length == 1 && rs.Oids[0] == 2278)) sets.Add(rs); // a void function sends no result set
            } while (rd.NextResult());
            rd.Close();
            affected = rd.RecordsAffected;
        }
        return sets;
    }

    /// <summary>Largest scale among the values, capped so that every value fits a .NET decimal.</summary>
    static byte DecimalScale(IEnumerable<object> values)
    {
        int scale = 0, intDigits = 0;
        foreach (var v in values)
        {
            if (v is not decimal d) continue;
            scale = Math.Max(scale, d.Scale);
            intDigits = Math.Max(intDigits, decimal.Truncate(Math.Abs(d)).ToString(System.Globalization.CultureInfo.InvariantCulture).TrimStart('0').Length);
        }
        return (byte)Math.Max(0, Math.Min(scale, 28 - intDigits));
    }

    static TdsType ColumnType(uint oid, IEnumerable<object> values) => oid switch
    {
        20 => TdsType.Make(TdsType.INTN, 8),
        23 => TdsType.Make(TdsType.INTN, 4),
        21 => TdsType.Make(TdsType.INTN, 2),
        1700 => TdsType.Make(TdsType.DECIMALN, 17, 38, DecimalScale(values)),
        701 => TdsType.Make(TdsType.FLTN, 8),
        700 => TdsType.Make(TdsType.FLTN, 4),
        16 => TdsType.Make(TdsType.BITN, 1),
        1082 => TdsType.Make(TdsType.DATEN),
        1114 or 1184 => TdsType.Make(TdsType.DATETIME2N, 0, 0, 7),
        1083 => TdsType.Make(TdsType.TIMEN, 0, 0, 7),
        17 => TdsType.Make(TdsType.BIGVARBIN, 0xFFFF),
        _ => TdsType.Make(TdsType.NVARCHAR, values.Any(v => v != null && Tds.Text(v).Length > 4000) ? 0xFFFF : 8000)
    };

    void WriteResultSet(W w, ResultSet rs, int doneToken)
    {
        int n = rs.Names.Length;
        var types = new TdsType[n];
        for (int i = 0; i < n; i++) types[i] = ColumnType(rs.Oids[i], rs.Rows.Select(row => row[i]));
        w.U8(0x81); w.U16(n);
        for (int i = 0; i < n; i++)
        {
            w.I32(0); w.U16(0x0001); // user type; flags: nullable
            types[i].WriteInfo(w);
            w.BVarChar(rs.Names[i].Length > 128 ? rs.Names[i].Substring(0, 128) : rs.Names[i]);
        }
        foreach (var row in rs.Rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < n; i++) types[i].WriteValue(w, row[i]);
        }
        w.Done(doneToken, 0x10 | 0x01, 0xC1, rs.Rows.Count);
    }

    void Error(W w, Exception e, string proc)
    {
        // Every error is reported as number 50000, except a PostgreSQL foreign key violation,
        // which becomes 547. SQL Server reports a distinct number for each kind of error.
        int number = 50000;
        string msg = e.Message;
        if (e is PostgresException pe) { msg = pe.MessageText; if (pe.SqlState == "23503") number = 547; }
        Log($"  error {number}: {msg}");
        w.Error(number, msg, proc);
        // PostgreSQL connection lost: end this client connection after the error, so the client's pool drops it
        if (pg != null && pg.State != System.Data.ConnectionState.Open) closeAfterReply = true;
    }
}
