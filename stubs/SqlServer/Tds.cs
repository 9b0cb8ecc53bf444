// Wire format of the stand-in: a byte reader, a token writer and the TDS data types it reads and writes.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>Little-endian reader over one request message.</summary>
sealed class R
{
    readonly byte[] d;
    public int Pos;
    public R(byte[] data) { d = data; }
    public bool End => Pos >= d.Length;
    public int Left => d.Length - Pos;
    public byte U8() => d[Pos++];
    public int U16() { int v = d[Pos] | d[Pos + 1] << 8; Pos += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
    public ulong U64() { ulong v = BitConverter.ToUInt64(d, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(d, Pos, b, 0, n); Pos += n; return b; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Str(U8());
    public string UsVarChar() => Str(U16());
    public void SkipAllHeaders() { int total = BitConverter.ToInt32(d, Pos); Pos += total; }
}

/// <summary>Little-endian writer for response tokens.</summary>
sealed class W
{
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public long Length => ms.Length;
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
    public void LE(long v, int n) { for (int i = 0; i < n; i++) U8((int)(v >> (8 * i))); }
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>A token with a USHORT length: token byte, length, then what <paramref name="body"/> writes.</summary>
    public void Sized(int token, Action<W> body)
    {
        var b = new W(); body(b); var bytes = b.ToArray();
        U8(token); U16(bytes.Length); Bytes(bytes);
    }
    public void Done(int token, int status, int curCmd, long count) { U8(token); U16(status); U16(curCmd); I64(count); }
    public void EnvChange(int type, string newV, string oldV) => Sized(0xE3, b => { b.U8(type); b.BVarChar(newV); b.BVarChar(oldV); });
    public void EnvChangeBin(int type, byte[] newV, byte[] oldV) =>
        Sized(0xE3, b => { b.U8(type); b.U8(newV.Length); b.Bytes(newV); b.U8(oldV.Length); b.Bytes(oldV); });
    public void Error(int number, string msg, string proc)
    {
        if (msg.Length > 4000) msg = msg.Substring(0, 4000);
        // Severity is always 16 and state always 1. SQL Server varies both with the error.
        Sized(0xAA, b => { b.I32(number); b.U8(1); b.U8(16); b.UsVarChar(msg); b.BVarChar(Tds.ServerName); b.BVarChar(proc); b.I32(1); });
    }
}

/// <summary>A TDS TYPE_INFO, with reading of request values and writing of response values.</summary>
sealed class TdsType
{
    public byte Type; public int MaxLen; public byte Prec, Scale; public byte[] Collation;
    bool fixedLen;

    public const byte INTN = 0x26, BITN = 0x68, DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
        GUIDN = 0x24, DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B,
        BIGVARBIN = 0xA5, BIGVARCHR = 0xA7, BIGBINARY = 0xAD, BIGCHAR = 0xAF, NVARCHAR = 0xE7, NCHAR = 0xEF,
        TEXT = 0x23, NTEXT = 0x63, IMAGE = 0x22, XML = 0xF1;

    public static TdsType Make(byte type, int maxLen = 0, byte prec = 0, byte scale = 0) =>
        new TdsType { Type = type, MaxLen = maxLen, Prec = prec, Scale = scale, Collation = IsChar(type) ? Tds.Collation : null };

    static bool IsChar(byte t) => t is BIGVARCHR or BIGCHAR or NVARCHAR or NCHAR or TEXT or NTEXT;
    static bool IsUShortLen(byte t) => t is BIGVARBIN or BIGVARCHR or BIGBINARY or BIGCHAR or NVARCHAR or NCHAR;
    bool IsPlp => Type == XML || (IsUShortLen(Type) && MaxLen == 0xFFFF);
    bool IsLong => Type is TEXT or NTEXT or IMAGE;

    // Fixed-length (non-nullable) types: type byte -> (length, nullable equivalent)
    static (int len, byte nullable)? Fixed(byte t) => t switch
    {
        0x30 => (1, INTN), 0x34 => (2, INTN), 0x38 => (4, INTN), 0x7F => (8, INTN), 0x32 => (1, BITN),
        0x3B => (4, FLTN), 0x3E => (8, FLTN), 0x7A => (4, MONEYN), 0x3C => (8, MONEYN),
        0x3A => (4, DATETIMN), 0x3D => (8, DATETIMN), _ => null
    };

    public static TdsType Read(R r)
    {
        var t = new TdsType { Type = r.U8() };
        var f = Fixed(t.Type);
        if (f != null) { t.fixedLen = true; t.MaxLen = f.Value.len; return t; }
        switch (t.Type)
        {
            case GUIDN: case INTN: case BITN: case FLTN: case MONEYN: case DATETIMN: t.MaxLen = r.U8(); break;
            case DECIMALN: case NUMERICN: t.MaxLen = r.U8(); t.Prec = r.U8(); t.Scale = r.U8(); break;
            case DATEN: break;
            case TIMEN: case DATETIME2N: case DATETIMEOFFSETN: t.Scale = r.U8(); break;
            case BIGVARBIN: case BIGBINARY: t.MaxLen = r.U16(); break;
            case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR: t.MaxLen = r.U16(); t.Collation = r.Bytes(5); break;
            case TEXT: case NTEXT: t.MaxLen = r.I32(); t.Collation = r.Bytes(5); break;
            case IMAGE: t.MaxLen = r.I32(); break;
            // An XML schema collection named in the type info is read and discarded, so no schema
            // validation takes place. SQL Server validates typed XML against its schema
            // collection.
            case XML: if (r.U8() != 0) { r.BVarChar(); r.BVarChar(); r.UsVarChar(); } break;
            // Parameter types outside this switch end the request with this exception, including
            // sql_variant, user-defined and table-valued types. SQL Server accepts those as RPC
            // parameters.
            default: throw new NotSupportedException($"TDS type 0x{t.Type:X2} is not supported by the stand-in");
        }
        return t;
    }

    /// <summary>Reads a request value: string (PostgreSQL input syntax), byte[] (binary) or null.</summary>
    public object ReadValue(R r)
    {
        byte[] b;
        if (fixedLen) b = r.Bytes(MaxLen);
        else if (IsPlp)
        {
            ulong total = r.U64();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n));
            b = ms.ToArray();
        }
        else if (IsUShortLen(Type)) { int n = r.U16(); if (n == 0xFFFF) return null; b = r.Bytes(n); }
        else if (IsLong) { int n = r.I32(); if (n == -1) return null; b = r.Bytes(n); }
        else { int n = r.U8(); if (n == 0) return null; b = r.Bytes(n); }
        return Decode(b);
    }

    object Decode(byte[] b)
    {
        var ic = CultureInfo.InvariantCulture;
        switch (Fixed(Type)?.nullable ?? Type)
        {
            case INTN:
                return (b.Length switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) }).ToString(ic);
            case BITN: return b[0] != 0 ? "1" : "0";
            case FLTN: return b.Length == 4 ? BitConverter.ToSingle(b).ToString("R", ic) : BitConverter.ToDouble(b).ToString("R", ic);
            case MONEYN:
                long m = b.Length == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4);
                return (m / 10000m).ToString(ic);
            case DATETIMN:
                DateTime dt = b.Length == 4
                    ? Tds.Epoch1900.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                    : Tds.Epoch1900.AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (10_000_000 / 300.0)));
                return Tds.Iso(dt);
            case DECIMALN: case NUMERICN:
                var mag = new BigInteger(b.AsSpan(1), isUnsigned: true).ToString(ic).PadLeft(Scale + 1, '0');
                var s = Scale == 0 ? mag : mag.Substring(0, mag.Length - Scale) + "." + mag.Substring(mag.Length - Scale);
                return b[0] == 0 ? "-" + s : s;
            case DATEN: return Tds.Epoch1.AddDays(Tds.LE(b, 0, 3)).ToString("yyyy-MM-dd", ic);
            case TIMEN: return Tds.Time(TimeSpan.FromTicks(TimeTicks(b, 0, b.Length)));
            case DATETIME2N: return Tds.Iso(Tds.Epoch1.AddDays(Tds.LE(b, b.Length - 3, 3)).AddTicks(TimeTicks(b, 0, b.Length - 3)));
            case DATETIMEOFFSETN:
                var utc = Tds.Epoch1.AddDays(Tds.LE(b, b.Length - 5, 3)).AddTicks(TimeTicks(b, 0, b.Length - 5));
                var off = TimeSpan.FromMinutes(BitConverter.ToInt16(b, b.Length - 2));
                return new DateTimeOffset(utc + off, off).ToString("yyyy-MM-dd HH:mm:ss.fffffffzzz", ic);
            case GUIDN: return new Guid(b).ToString();
            case BIGVARCHR: case BIGCHAR: case TEXT: return Tds.Ansi.GetString(b);
            case NVARCHAR: case NCHAR: case NTEXT: case XML: return Encoding.Unicode.GetString(b).TrimStart('\uFEFF');
            default: return b; // binary types
        }
    }

    long TimeTicks(byte[] b, int off, int len) => Tds.LE(b, off, len) * Pow10(7 - Scale);
    static long Pow10(int n) { long v = 1; while (n-- > 0) v *= 10; return v; }
    static int TimeLen(int scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

    /// <summary>The nullable type to answer an output parameter declared with this type.</summary>
    public TdsType ForOutput()
    {
        var f = Fixed(Type);
        if (f != null) return Make(f.Value.nullable, f.Value.len);
        return Type switch
        {
            TEXT => Make(BIGVARCHR, 0xFFFF), NTEXT => Make(NVARCHAR, 0xFFFF), IMAGE => Make(BIGVARBIN, 0xFFFF),
            _ => new TdsType { Type = Type, MaxLen = MaxLen, Prec = Prec, Scale = Scale, Collation = Collation ?? (IsChar(Type) ? Tds.Collation : null) }
        };
    }

    public void WriteInfo(W w)
    {
        w.U8(Type);
        switch (Type)
        {
            case GUIDN: case INTN: case BITN: case FLTN: case MONEYN: case DATETIMN: w.U8(MaxLen); break;
            case DECIMALN: case NUMERICN: w.U8(17); w.U8(Prec); w.U8(Scale); break;
            case TIMEN: case DATETIME2N: case DATETIMEOFFSETN: w.U8(Scale); break;
            case BIGVARBIN: case BIGBINARY: w.U16(MaxLen); break;
            case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR: w.U16(MaxLen); w.Bytes(Collation); break;
            case XML: w.U8(0); break;
        }
    }

    /// <summary>Writes a value (as Npgsql returned it) in this type; null or DBNull writes NULL.</summary>
    public void WriteValue(W w, object v)
    {
        var ic = CultureInfo.InvariantCulture;
        bool isNull = v == null || v is DBNull;
        if (IsPlp || IsUShortLen(Type))
        {
            byte[] b = isNull ? null
                : Type is NVARCHAR or NCHAR or XML ? Encoding.Unicode.GetBytes(Tds.Text(v))
                : Type is BIGVARCHR or BIGCHAR ? Tds.Ansi.GetBytes(Tds.Text(v))
                : v as byte[] ?? Encoding.UTF8.GetBytes(Tds.Text(v));
            if (!IsPlp) { if (b == null) w.U16(0xFFFF); else { w.U16(b.Length); w.Bytes(b); } return; }
            if (b == null) { w.I64(-1); return; }
            w.I64(b.Length);
            if (b.Length > 0) { w.I32(b.Length); w.Bytes(b); }
            w.I32(0);
            return;
        }
        if (isNull) { w.U8(0); return; }
        switch (Type)
        {
            case INTN: w.U8(MaxLen); w.LE(Convert.ToInt64(v, ic), MaxLen); break;
            case BITN: w.U8(1); w.U8(Tds.Bool(v) ? 1 : 0); break;
            case FLTN:
                w.U8(MaxLen);
                w.Bytes(MaxLen == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, ic)) : BitConverter.GetBytes(Convert.ToDouble(v, ic)));
                break;
            case MONEYN:
                long m = (long)Math.Round(Convert.ToDecimal(v, ic) * 10000m);
                w.U8(MaxLen);
                if (MaxLen == 4) w.I32((int)m); else { w.I32((int)(m >> 32)); w.I32((int)m); }
                break;
            case DATETIMN:
                var dt = Tds.Date(v);
                int days = (dt.Date - Tds.Epoch1900).Days;
                w.U8(MaxLen);
                if (MaxLen == 4) { w.U16(days); w.U16((int)dt.TimeOfDay.TotalMinutes); break; }
                long t300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / 10_000_000);
                if (t300 >= 300L * 86400) { days++; t300 = 0; }
                w.I32(days); w.I32((int)t300);
                break;
            case DECIMALN: case NUMERICN:
                decimal d = Math.Round(Convert.ToDecimal(v, ic), Scale, MidpointRounding.AwayFromZero);
                var mag = Tds.Unscaled(d, Scale);
                w.U8(17); w.U8(d < 0 ? 0 : 1);
                var mb = new byte[16]; mag.TryWriteBytes(mb, out _, isUnsigned: true); w.Bytes(mb);
                break;
            case DATEN: w.U8(3); w.LE((Tds.Date(v).Date - Tds.Epoch1).Days, 3); break;
            case TIMEN:
                var ts = v is TimeSpan span ? span : v is TimeOnly to ? to.ToTimeSpan() : Tds.Date(v).TimeOfDay;
                w.U8(TimeLen(Scale)); w.LE(ts.Ticks / Pow10(7 - Scale), TimeLen(Scale));
                break;
            case DATETIME2N:
                var d2 = Tds.Date(v);
                w.U8(TimeLen(Scale) + 3); w.LE(d2.TimeOfDay.Ticks / Pow10(7 - Scale), TimeLen(Scale)); w.LE((d2.Date - Tds.Epoch1).Days, 3);
                break;
            case DATETIMEOFFSETN:
                var dto = v is DateTimeOffset o ? o : new DateTimeOffset(DateTime.SpecifyKind(Tds.Date(v), DateTimeKind.Utc));
                var u = dto.UtcDateTime;
                w.U8(TimeLen(Scale) + 5); w.LE(u.TimeOfDay.Ticks / Pow10(7 - Scale), TimeLen(Scale)); w.LE((u.Date - Tds.Epoch1).Days, 3);
                w.U16((int)dto.Offset.TotalMinutes);
                break;
            case GUIDN: w.U8(16); w.Bytes((v is Guid g ? g : Guid.Parse(Tds.Text(v))).ToByteArray()); break;
            default: throw new NotSupportedException($"cannot write TDS type 0x{Type:X2}");
        }
    }
}

static class Tds
{
    /// <summary>
    /// Every error and login failure token reports this fixed server name, not the name of the host
    /// or instance.
    /// </summary>
    public const string ServerName = "SqlServerStandIn";
    // SQL_Latin1_General_CP1_CI_AS (LCID 0x0409, code page 1252)
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public static readonly Encoding Ansi;
    static Tds() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); Ansi = Encoding.GetEncoding(1252); }
    public static readonly DateTime Epoch1900 = new(1900, 1, 1), Epoch1 = new(1, 1, 1);

    public static long LE(byte[] b, int off, int len) { long v = 0; for (int i = len - 1; i >= 0; i--) v = v << 8 | b[off + i]; return v; }
    public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
    public static string Time(TimeSpan t) => t.ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture);

    public static BigInteger Unscaled(decimal d, int scale)
    {
        var bits = decimal.GetBits(d);
        var mag = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
        int s = (bits[3] >> 16) & 0xFF;
        return s <= scale ? mag * BigInteger.Pow(10, scale - s) : mag / BigInteger.Pow(10, s - scale);
    }

    public static bool Bool(object v) => v switch
    {
        bool b => b,
        string s => s.Trim() is "1" or "t" or "T" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase),
        _ => Convert.ToInt64(v, CultureInfo.InvariantCulture) != 0
    };

    public static DateTime Date(object v) => v switch
    {
        DateTime d => d,
        DateTimeOffset o => o.DateTime,
        DateOnly d => d.ToDateTime(TimeOnly.MinValue),
        _ => DateTime.Parse(Text(v), CultureInfo.InvariantCulture)
    };

    /// <summary>Text form of a PostgreSQL value (for text columns and string output parameters).</summary>
    public static string Text(object v) => v switch
    {
        string s => s,
        DateTime d => d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Iso(d),
        DateTimeOffset o => o.ToString("yyyy-MM-dd HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture),
        TimeSpan t => t.ToString("c", CultureInfo.InvariantCulture),
        bool b => b ? "1" : "0",
        byte[] b => "\\x" + Convert.ToHexString(b).ToLowerInvariant(),
        IEnumerable e => "{" + string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<object>(e), Text)) + "}",
        null => "NULL",
        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };
}
