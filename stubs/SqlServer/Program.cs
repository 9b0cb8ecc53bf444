// Stand-in for SQL Server: a minimal TDS 7.4 server that hands every request on to PostgreSQL; holds no data or business logic.
// It answers pre-login (no encryption) and LOGIN7, runs SQL batches, RPCs (a procedure by name -> a PostgreSQL function
// called with named arguments; sp_executesql -> the text with $n parameters), transaction begin/commit/rollback, and
// "BACKUP DATABASE <db> TO DISK = '<file>'" as a pg_dump. One PostgreSQL connection per client connection.
// Settings: TDS_PORT (default 1433, bound to 127.0.0.1), PG_CONNECTION (an Npgsql connection string).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn;

static class Program
{
    static string Env(string name, string def) { var v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? def : v; }

    static void Main()
    {
        int port = int.Parse(Env("TDS_PORT", "1433"));
        string pg = Env("PG_CONNECTION", "Host=127.0.0.1;Port=5432;Username=target;Password=target;Database=target");
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in (TDS 7.4 -> PostgreSQL) listening on 127.0.0.1:{port}");
        int n = 0;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            int id = Interlocked.Increment(ref n);
            new Thread(() => new Session(client, pg, id).Run()) { IsBackground = true }.Start();
        }
    }
}
