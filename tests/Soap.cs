/*
 * Drives the running service as a client would. Soap builds a SOAP 1.1 envelope from named
 * arguments, posts it to <service>.asmx with the matching SOAPAction, and returns the first
 * element of the response Body, or throws on a Fault. Text, Save and NewId build on Call; Save
 * wraps Row elements in a NewDataSet document sent as xmlDoc. Db reads stored rows back from
 * PostgreSQL, and each query opens and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Npgsql;

namespace BackEnd.Tests
{
    // Calls the running service as its desktop clients do: SOAP 1.1 over HTTP (namespace http://tempuri.org/).
    public static class Soap
    {
        /// <summary>
        /// The service name is appended directly, so TARGET_URL must end with a slash.
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("TARGET_URL") ?? "http://127.0.0.1:8080/";
        static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Ns = "http://tempuri.org/";
        /// <summary>
        /// One client is shared by every call, and a request fails after three minutes.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };

        // Arguments: a string, number or bool goes as text, a byte[] as base64, an XElement as it is (e.g. a DataSet's XML).
        public static XElement Call(string service, string method, params (string Name, object Value)[] args)
        {
            // Each argument becomes a child of the method element, in the order given; a null
            // value gives an empty element.
            var body = new XElement(Ns + method, args.Select(a => new XElement(Ns + a.Name, Arg(a.Value))));
            var doc = new XDocument(new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Env), new XElement(Env + "Body", body)));
            var req = new HttpRequestMessage(HttpMethod.Post, BaseUrl + service + ".asmx")
            {
                Content = new StringContent(doc.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml")
            };
            // SOAP 1.1 wants the action quoted.
            req.Headers.Add("SOAPAction", "\"http://tempuri.org/" + method + "\"");
            // The HTTP status is not checked, so a fault sent back with an error status still
            // reaches the Fault test below.
            var resp = Http.Send(req);
            var text = resp.Content.ReadAsStringAsync().Result;
            var answer = XDocument.Parse(text).Root.Element(Env + "Body").Elements().First();
            if (answer.Name == Env + "Fault") throw new InvalidOperationException("SOAP fault: " + answer.Value);
            return answer;
        }

        /// <summary>
        /// Culture-aware values use the invariant culture, so 1.5 is sent as "1.5" whatever the
        /// machine's locale; bools go lower-case.
        /// </summary>
        static object Arg(object v) => v switch
        {
            null => null,
            byte[] b => Convert.ToBase64String(b),
            bool b => b ? "true" : "false",
            XElement x => x,
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => v.ToString()
        };

        // The <method>Result element's text.
        public static string Text(string service, string method, params (string, object)[] args) =>
            Call(service, method, args).Element(Ns + method + "Result")?.Value;

        // A save job: its DataSet's XML goes in as xmlDoc; the answer is its text.
        public static string Save(string service, string method, params XElement[] rows) =>
            Text(service, method, ("xmlDoc", DataSet(rows)));

        // A save job whose answer must be a new id.
        public static long NewId(string service, string method, params XElement[] rows)
        {
            var answer = Save(service, method, rows);
            // An answer of "0", an error text or null fails the test, and the message shows what
            // came back.
            Xunit.Assert.True(long.TryParse(answer, out var id) && id > 0, method + " answered: " + answer);
            return id;
        }

        // A DataSet's XML as the clients send it: <NewDataSet><Table><Col>v</Col>…</Table>…</NewDataSet>.
        public static XElement DataSet(params XElement[] rows) => new XElement("NewDataSet", rows);

        public static XElement Row(string table, params (string Col, object Val)[] cols) =>
            new XElement(table, cols.Select(c => new XElement(c.Col, Arg(c.Val))));
    }

    // Reads back through the database what a job stored.
    public static class Db
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("TARGET_PG")
            ?? "Host=127.0.0.1;Port=5432;Username=target;Password=target;Database=target";

        public static List<Dictionary<string, object>> Rows(string sql, params (string Name, object Value)[] args)
        {
            using var con = new NpgsqlConnection(ConnectionString);
            con.Open();
            using var cmd = new NpgsqlCommand(sql, con);
            // Null argument values are sent as DBNull, so the parameter is SQL NULL.
            foreach (var a in args) cmd.Parameters.AddWithValue(a.Name, a.Value ?? DBNull.Value);
            using var r = cmd.ExecuteReader();
            var list = new List<Dictionary<string, object>>();
            while (r.Read())
            {
                // Column lookups ignore case, so row["Id"] and row["id"] find the same value.
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                // SQL NULL comes back as C# null, not DBNull.
                for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                list.Add(row);
            }
            return list;
        }

        /// <summary>
        /// Null both when no row comes back and when the first column is NULL.
        /// </summary>
        public static object Scalar(string sql, params (string, object)[] args) =>
            Rows(sql, args).Select(r => r.Values.First()).FirstOrDefault();
    }
}
