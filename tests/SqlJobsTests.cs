/*
 * Exercises the generic SQL jobs of MasterService and WovenService against PostgreSQL. Each test
 * builds its own table, and a function where needed, through ExecuteNonQuery, calls a job over
 * SOAP, and checks either the reply or the database. Object names end in a per-instance random id,
 * so Dispose drops exactly what one test made. Parameters travel as serialised SqlParameter
 * elements built by Param, and DataSet replies are read through their Table rows or their Message.
 * Backup tests find the dump through keys in src/Web.config, and one restores it with psql into a
 * scratch database.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Npgsql;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group B: SQL text, procedures by name and backups, on a table and a function each test makes through the jobs.
    public class SqlJobsTests : IDisposable
    {
        /// <summary>
        /// The two services; theories run the same check against both where both expose the job.
        /// </summary>
        const string M = "MasterService", W = "WovenService";
        /// <summary>
        /// Namespaces for the xsi:type attribute on parameter values and for the xs:element schema
        /// that typed DataSet replies carry.
        /// </summary>
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance", Xsd = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// xUnit builds a new instance for every test, so this id, and with it T and F, is unique
        /// to one test.
        /// </summary>
        readonly string id = Guid.NewGuid().ToString("N")[..10];
        string T => "tb_sqljobs_" + id;
        string F => "fn_sqljobs_" + id;

        /// <summary>
        /// Runs after every test; IF EXISTS keeps it quiet when the test never made the function or
        /// table, and CASCADE also removes objects that depend on the table.
        /// </summary>
        public void Dispose() => Db.Rows($"DROP FUNCTION IF EXISTS {F}; DROP TABLE IF EXISTS {T} CASCADE");

        static string NonQuery(string sql) => Soap.Text(M, "ExecuteNonQuery", ("Query", sql));
        /// <summary>
        /// ExecuteNonQuery answers an empty string on success and the error text otherwise, so a
        /// failing setup statement fails the test with the database's message.
        /// </summary>
        static void Make(string sql) => Assert.Equal("", NonQuery(sql));

        // The test's table, with one row of text, whole and decimal numbers, a date, a boolean and binary.
        void Table(string name = "first")
        {
            Make($"CREATE TABLE {T} (id bigint, name text, amt numeric(12,3), d timestamp, ok boolean, bin bytea)");
            // In C#, '\\x0102ff' becomes the bytea hex literal '\x0102ff', the bytes 1, 2 and 255
            // that the typed DataSet test decodes from base64.
            Make($"INSERT INTO {T} VALUES (1, '{name}', 12.5, '2024-03-01 10:20:30', true, '\\x0102ff')");
        }

        // A ref SqlParameter[] argument as the WSDL serialises it (one parameter is all these tests need).
        static (string, object) Param(string name, object value, string direction = "Input") =>
            ("Parameters", new XElement(Soap.Ns + "SqlParameter",
                new XElement(Soap.Ns + "Direction", direction), new XElement(Soap.Ns + "ParameterName", name),
                new XElement(Soap.Ns + "Value", new XAttribute(XNamespace.Xmlns + "xsd", Xsd),
                    new XAttribute(Xsi + "type", value is long ? "xsd:long" : "xsd:string"), value)));

        /// <summary>
        /// Table elements at any depth of the reply; an empty array is how a failed query shows up.
        /// </summary>
        static XElement[] Rows(XElement answer) => answer.Descendants("Table").ToArray();
        /// <summary>
        /// DataSet jobs put their error text in a single Message element.
        /// </summary>
        static string Message(XElement answer) => (string)answer.Descendants("Message").Single();

        static string Config(string key)
        {
            // Walks up from the test binary's folder to the first directory holding
            // src/Web.config; if none exists, dir becomes null past the root and the loop throws.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "Web.config"))) dir = dir.Parent;
            // Single throws if the key is absent or appears twice.
            return XDocument.Load(Path.Combine(dir.FullName, "src", "Web.config")).Descendants("add")
                .Single(a => (string)a.Attribute("key") == key).Attribute("value").Value;
        }

        // Calls a backup job, checks its success text, and answers the dump's path (backslashes taken as separators).
        static string Backup(string service, string method, string key)
        {
            var answer = Soap.Text(service, method);
            string file;
            // DataBackUp1 answers only a file name (TCMS, eight digits, underscore, digits, .dll),
            // which is joined to the configured folder. The other jobs answer a message ending in
            // Disk = '<path>', from which the path is cut.
            if (method == "DataBackUp1") { Assert.Matches(@"^TCMS\d{8}_\d+\.dll$", answer); file = Config(key) + "/" + answer; }
            else { Assert.StartsWith(" Back Up Completed Sucessfully", answer); file = answer.Split("Disk = '")[1].TrimEnd('\''); }
            // Backslashes become slashes and runs of slashes collapse, so "dumps\\x" or "dumps//x"
            // both become "dumps/x", which also covers a configured path that already ends in a
            // separator.
            file = Regex.Replace(file.Replace('\\', '/'), "/+", "/");
            // The dump must lie under the folder configured for that key.
            Assert.StartsWith(Config(key) + "/", file);
            return file;
        }

        [Fact]
        public void ExecuteNonQuery_runs_the_statement()
        {
            Table("made " + id);
            Assert.Equal("made " + id, Db.Scalar($"SELECT name FROM {T} WHERE id = @id", ("id", 1L)));
        }

        [Theory, InlineData(M), InlineData(W)]
        public void ExecuteQuery_answers_the_rows(string service)
        {
            Table("q" + id);
            Assert.Equal("q" + id, (string)Rows(Soap.Call(service, "ExecuteQuery", ("StrQry", $"SELECT id, name FROM {T}"))).Single().Element("name"));
        }

        [Theory, InlineData(M), InlineData(W)]
        public void ExecuteScalar_answers_the_first_value(string service)
        {
            Table();
            // count(*) is 1 here, so the reply "42" proves the first value of the first row comes
            // back as text.
            Assert.Equal("42", Soap.Text(service, "ExecuteScalar", ("Query", $"SELECT count(*) + 41 FROM {T}")));
            // A query that finds no row answers an empty string rather than an error.
            Assert.Equal("", Soap.Text(service, "ExecuteScalar", ("Query", $"SELECT name FROM {T} WHERE id = 2")));
        }

        [Theory, InlineData(M), InlineData(W)]
        public void ReturnDatasetFromQuery_answers_a_typed_DataSet(string service)
        {
            Table("typed");
            var answer = Soap.Call(service, "ReturnDatasetFromQuery", ("StrQry", $"SELECT * FROM {T}"));
            // Maps each column name to its XSD type from the schema embedded in the reply.
            var types = answer.Descendants(Xsd + "element").ToDictionary(e => (string)e.Attribute("name"), e => (string)e.Attribute("type"));
            // PostgreSQL bigint, text, numeric, timestamp, boolean and bytea are expected to map
            // to these types, in this order.
            Assert.Equal(new[] { "xs:long", "xs:string", "xs:decimal", "xs:dateTime", "xs:boolean", "xs:base64Binary" },
                new[] { "id", "name", "amt", "d", "ok", "bin" }.Select(c => types[c]));
            var row = Rows(answer).Single();
            Assert.Equal("typed", (string)row.Element("name"));
            Assert.Equal(12.5m, (decimal)row.Element("amt"));
            Assert.StartsWith("2024-03-01T10:20:30", (string)row.Element("d"));
            Assert.True((bool)row.Element("ok"));
            Assert.Equal(new byte[] { 1, 2, 255 }, Convert.FromBase64String((string)row.Element("bin")));
        }

        [Fact]
        public void FillDatasetFromQuery_answers_the_rows_its_parameter_selects()
        {
            Table("p" + id);
            // The parameter name keeps the @ used in the query text.
            var rows = Rows(Soap.Call(W, "FillDatasetFromQuery", ("Query", $"SELECT name FROM {T} WHERE name = @name"), Param("@name", "p" + id)));
            Assert.Equal("p" + id, (string)rows.Single().Element("name"));
        }

        [Fact]
        public void FillDatasetFromQuery_new_answers_the_rows()
        {
            Table("n" + id);
            Assert.Equal("n" + id, (string)Rows(Soap.Call(W, "FillDatasetFromQuery_new", ("Query", $"SELECT name FROM {T}"))).Single().Element("name"));
        }

        [Fact]
        public void ChkRecords_answers_whether_the_query_finds_rows()
        {
            Table();
            Assert.Equal("true", Soap.Text(W, "ChkRecords", ("StrQry", $"SELECT * FROM {T} WHERE id = 1")));
            Assert.Equal("false", Soap.Text(W, "ChkRecords", ("StrQry", $"SELECT * FROM {T} WHERE id = 2")));
        }

        [Fact]
        public void EcecuteQuery_runs_the_statement_with_its_parameter()
        {
            Table();
            // The apostrophe would break the statement if the value were spliced into the SQL, so
            // success shows it went in as a parameter.
            Assert.Equal("", Soap.Text(W, "EcecuteQuery", ("Query", $"INSERT INTO {T} (id, name) VALUES (2, @name)"), Param("@name", "it's " + id)));
            Assert.Equal("it's " + id, Db.Scalar($"SELECT name FROM {T} WHERE id = 2"));
        }

        [Fact]
        public void EcecuteProcedure_calls_the_procedure_with_its_parameter()
        {
            Table();
            Make($"CREATE FUNCTION {F}(p_name text DEFAULT NULL) RETURNS void LANGUAGE sql AS $$ INSERT INTO {T} (id, name) VALUES (3, p_name) $$");
            // The test expects the job to bind "@P_Name" to the function's p_name argument despite
            // the @ and the differing case.
            Assert.Equal("", Soap.Text(W, "EcecuteProcedure", ("ProcedureName", F), Param("@P_Name", "proc " + id)));
            Assert.Equal("proc " + id, Db.Scalar($"SELECT name FROM {T} WHERE id = 3"));
        }

        [Theory, InlineData(M), InlineData(W)]
        public void ExecuteProcedure_answers_the_first_parameters_output(string service)
        {
            Make($"CREATE FUNCTION {F}(INOUT p_value bigint DEFAULT NULL) LANGUAGE plpgsql AS $$ BEGIN p_value := p_value * 2; END $$");
            // The INOUT argument doubles 21 to 42, and the job answers that output as text.
            Assert.Equal("42", Soap.Text(service, "ExecuteProcedure", ("ProcedureName", F), Param("@p_value", 21L, "InputOutput")));
        }

        [Theory, InlineData(M), InlineData(W)]
        public void ExecuteProcedure_without_parameters_runs_the_procedure(string service)
        {
            Table();
            Make($"CREATE FUNCTION {F}() RETURNS void LANGUAGE sql AS $$ INSERT INTO {T} (id) VALUES (5) $$");
            Assert.Equal("", Soap.Text(service, "ExecuteProcedure", ("ProcedureName", F)));
            // Exactly one row with id 5 shows the function ran once.
            Assert.Equal(1L, Db.Scalar($"SELECT count(*) FROM {T} WHERE id = 5"));
        }

        [Theory, InlineData(M, "FillDatasetFromProcedure"), InlineData(W, "FillDatasetFromProcedure"), InlineData(W, "ReturnDatasetFromProcedure")]
        public void Procedure_DataSets_answer_the_rows_the_procedure_returns(string service, string method)
        {
            Table("r" + id);
            Make($"CREATE FUNCTION {F}(p_id bigint DEFAULT NULL) RETURNS SETOF {T} LANGUAGE sql AS $$ SELECT * FROM {T} WHERE id = p_id $$");
            // "@P_Id" must reach p_id, so the set-returning function selects the single row with
            // id 1.
            Assert.Equal("r" + id, (string)Rows(Soap.Call(service, method, ("ProcedureName", F), Param("@P_Id", 1L))).Single().Element("name"));
        }

        [Fact]
        public void ReturnConString_answers_the_configured_connection_string() =>
            Assert.Equal(Config("ConnectionString"), Soap.Text(W, "ReturnConString"));

        [Theory]
        [InlineData(M, "DataBackUp", "Server_DefaultPath")]
        [InlineData(M, "DataBackUp1", "Alter_Server_DefaultPath")]
        [InlineData(W, "DB_BackUp", "Default_DB_Packup_Path")]
        public void Backup_leaves_a_dump_at_the_configured_path(string service, string method, string key)
        {
            Table();
            // The dump text must mention the test's own table.
            Assert.Contains(T, File.ReadAllText(Backup(service, method, key)));
        }

        [Fact]
        public void A_dump_restores_into_an_empty_database()
        {
            Table("restored " + id);
            var file = Backup(M, "DataBackUp", "Server_DefaultPath");
            // Scratch database on the same server and credentials, named after the test id.
            var db = new NpgsqlConnectionStringBuilder(Db.ConnectionString) { Database = "sqljobs_" + id };
            Db.Rows($"CREATE DATABASE {db.Database}");
            try
            {
                var psi = new ProcessStartInfo("psql") { RedirectStandardError = true, RedirectStandardOutput = true };
                // ON_ERROR_STOP makes psql exit non-zero at the first failing statement, so the
                // exit code checks the whole restore.
                foreach (var a in new[] { "-q", "-v", "ON_ERROR_STOP=1", "-h", db.Host, "-p", db.Port.ToString(), "-U", db.Username, "-d", db.Database, "-f", file })
                    psi.ArgumentList.Add(a);
                psi.Environment["PGPASSWORD"] = db.Password;
                using var p = Process.Start(psi);
                // Standard error is read asynchronously while standard output drains
                // synchronously, so neither pipe can fill up and stall psql.
                var err = p.StandardError.ReadToEndAsync();
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, err.Result);
                using var con = new NpgsqlConnection(db.ConnectionString);
                con.Open();
                Assert.Equal("restored " + id, new NpgsqlCommand($"SELECT name FROM {T}", con).ExecuteScalar());
            }
            finally { Db.Rows($"DROP DATABASE {db.Database} WITH (FORCE)"); }
        }

        [Fact]
        public void A_faulty_statement_is_answered_with_the_methods_own_error_text()
        {
            // T is never created in this test, so queries fail with noTable. noProc is the start
            // of PostgreSQL's text for a missing function called with a named argument x.
            string bad = $"SELECT * FROM {T}", noTable = $"relation \"{T}\" does not exist", noProc = $"function {F}(x => ";
            var p = Param("@x", 1L);
            Assert.Contains(noTable, NonQuery(bad));
            foreach (var s in new[] { M, W })
            {
                Assert.Contains(noTable, Soap.Text(s, "ExecuteScalar", ("Query", bad)));
                // ExecuteProcedure prefixes its error text with "Error: ".
                Assert.StartsWith("Error: " + noProc, Soap.Text(s, "ExecuteProcedure", ("ProcedureName", F), p));
                Assert.Contains(noProc, Message(Soap.Call(s, "FillDatasetFromProcedure", ("ProcedureName", F), p)));
                // These query jobs answer an empty row set rather than any error text.
                Assert.Empty(Rows(Soap.Call(s, "ExecuteQuery", ("StrQry", bad))));
                Assert.Empty(Rows(Soap.Call(s, "ReturnDatasetFromQuery", ("StrQry", bad))));
            }
            Assert.Contains(noTable, Soap.Text(W, "EcecuteQuery", ("Query", bad + " WHERE @x = 1"), p));
            Assert.Contains(noProc, Soap.Text(W, "EcecuteProcedure", ("ProcedureName", F), p));
            Assert.Contains(noTable, Message(Soap.Call(W, "FillDatasetFromQuery", ("Query", bad + " WHERE @x = 1"), p)));
            Assert.Contains(noTable, Message(Soap.Call(W, "FillDatasetFromQuery_new", ("Query", bad))));
            Assert.Contains(noProc, Message(Soap.Call(W, "ReturnDatasetFromProcedure", ("ProcedureName", F), p)));
        }
    }
}
