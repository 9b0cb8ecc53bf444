/*
 * Drives the mail, SMS, machine-detail and file web methods and the FileUpload pages end to end,
 * then checks their effects outside the answer itself. Mail and SMS are confirmed by polling the
 * log files under .run, and files by reading the disk under the site folder. Root is found once by
 * climbing to the folder that holds start.sh, and Site, its src folder, anchors every expected
 * server path. Files the mail methods send are first put through MasterService.UploadFile so they
 * lie in the email folder. Every test removes what it wrote in a finally block, and Uid suffixes
 * keep each run's subjects, names and phone numbers apart.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace BackEnd.Tests
{
    // Jobs group I: mail (through the SMTP server on 127.0.0.1:2525, which prints each message into .run/smtp.log),
    // SMS (the gateway stand-in logs into .run/sms.log), machine details, files and the FileUpload pages.
    public class MailFilesTests
    {
        static readonly string Root = FindRoot();
        static readonly string Site = Path.Combine(Root, "src");
        /// <summary>
        /// One client is shared by every test in the class. Its three-minute timeout bounds every
        /// SOAP post, page fetch and download made through it.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };

        static string FindRoot()
        {
            // Starts at the test binaries' folder and climbs parent by parent until start.sh is
            // found. If no parent has it, d becomes null and d.FullName throws a
            // NullReferenceException.
            var d = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "start.sh"))) d = d.Parent;
            return d.FullName;
        }

        /// <summary>
        /// Takes the first ten hex characters of a fresh GUID, for example "3f9a0c1b2d". That is
        /// short enough to fit in subjects, file names and ship codes while staying distinct per
        /// call.
        /// </summary>
        static string Uid() => Guid.NewGuid().ToString("N").Substring(0, 10);

        // Waits for a line of a .run/ log that holds `key`; for smtp.log, the whole message around it.
        static string WaitLog(string log, string key)
        {
            // Polls up to 40 times with 250 ms between tries, about ten seconds in all, because
            // the log entry may be written after the web method has already answered.
            for (int i = 0; i < 40; i++)
            {
                string text;
                // Opened with FileShare.ReadWrite so the read works while the writing process
                // still holds the log open. The whole file is reread on every try.
                using (var r = new StreamReader(new FileStream(Path.Combine(Root, ".run", log), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    text = r.ReadToEnd();
                var at = text.IndexOf(key, StringComparison.Ordinal);
                if (at >= 0)
                {
                    // In smtp.log the key is a header inside a message block. The block is bounded
                    // by the nearest start marker before the key and the first end marker after
                    // it.
                    var start = text.LastIndexOf("---------- MESSAGE FOLLOWS", at, StringComparison.Ordinal);
                    var end = text.IndexOf("------------ END MESSAGE", at, StringComparison.Ordinal);
                    // Other logs are line based. The result runs from the character after the
                    // preceding newline (or from the start of the text, since LastIndexOf then
                    // gives -1 and adding 1 gives 0) up to the next newline.
                    if (log != "smtp.log") return text.Substring(text.LastIndexOf('\n', at) + 1).Split('\n')[0];
                    // If the end marker has not been written yet, the loop keeps polling instead
                    // of returning a half-written message.
                    if (start >= 0 && end >= 0) return text.Substring(start, end - start);
                }
                Thread.Sleep(250);
            }
            // Ends as an ordinary test failure that names the key and the log, rather than
            // hanging.
            throw new Xunit.Sdk.XunitException(key + " not found in " + log);
        }

        /// <summary>
        /// These connection and subject pairs are common to both mail methods and point the service
        /// at the local SMTP server on port 2525. Callers append the pairs that are specific to
        /// each method.
        /// </summary>
        static (string, object)[] Smtp(string subject) => new (string, object)[]
        {
            ("FromMail", "from@example.com"), ("Password", "pw"), ("SMTPServer", "127.0.0.1"), ("SMTPPort", 2525), ("Subject", subject)
        };

        /// <summary>
        /// Builds a SOAP array parameter: an element called name holding one string child per
        /// value, all in Soap.Ns. An empty value still yields an empty string element.
        /// </summary>
        static XElement Strings(string name, params string[] values) =>
            new XElement(Soap.Ns + name, values.Select(v => new XElement(Soap.Ns + "string", v)));

        static string TempFile(string ext, byte[] content)
        {
            // Written under the system temp folder, outside the site, so it can act as a file
            // outside the email folder that the services must refuse.
            var path = Path.Combine(Path.GetTempPath(), "mf-" + Uid() + ext);
            File.WriteAllBytes(path, content);
            return path;
        }

        // A file as the clients hand it to the mail jobs: uploaded through MasterService.UploadFile, which answers its path.
        static string Upload(string ext, byte[] content) =>
            Soap.Text("MasterService", "UploadFile", ("f", content), ("fileName", "mf-" + Uid() + ext));

        /// <summary>
        /// The HTML body's img refers to cid:companylogo. With ImageAvailable set, the image at
        /// imagePath is expected under that content id. OwnCCRequired makes the sender part of the
        /// Cc list, as the first test checks.
        /// </summary>
        static string SendEmail(string subject, bool image, string imagePath) =>
            Soap.Text("Mailer", "SendEmail", Smtp(subject).Concat(new (string, object)[] {
                ("MailBody", "<p>Hello <img src='cid:companylogo'/></p>"), ("toAddress", "to@example.com"), ("SSLRequired", false),
                ("ImageAvailable", image), ("ServiceImagePath", imagePath), ("OwnCCRequired", true), ("CCAddress", "cc@example.com") }).ToArray());

        // SendEmailAttachment takes string arrays (<toAddress><string>…</string>…</toAddress>), so its envelope is built here.
        static string SendAttachment(string service, string subject, bool attach, string path, int port = 2525)
        {
            // Reuses the shared SMTP pairs but swaps in port, so a test can aim at a port with no
            // server. The empty middle toAddress entry must leave no trace, since the To header is
            // later checked to hold only the two real addresses.
            var body = new XElement(Soap.Ns + "SendEmailAttachment",
                Smtp(subject).Select(a => new XElement(Soap.Ns + a.Item1, a.Item1 == "SMTPPort" ? port : a.Item2)),
                new XElement(Soap.Ns + "MailBody", "<p>See attached</p>"),
                Strings("toAddress", "t1@example.com", "", "t2@example.com"), Strings("CCAddress", "c1@example.com"),
                new XElement(Soap.Ns + "SSLRequired", "false"), new XElement(Soap.Ns + "AttachmentAvailable", attach ? "true" : "false"),
                new XElement(Soap.Ns + "ServiceAttachmentPath", path));
            // The standard SOAP 1.1 envelope namespace. The body element and its parameters stay
            // in Soap.Ns.
            XNamespace env = "http://schemas.xmlsoap.org/soap/envelope/";
            var req = new HttpRequestMessage(HttpMethod.Post, Soap.BaseUrl + service + ".asmx")
            {
                Content = new StringContent(new XElement(env + "Envelope", new XElement(env + "Body", body)).ToString(), System.Text.Encoding.UTF8, "text/xml")
            };
            // SOAP 1.1 routes the request by the SOAPAction header, which names the operation in
            // the tempuri.org namespace, wrapped in quotes.
            req.Headers.Add("SOAPAction", "\"http://tempuri.org/SendEmailAttachment\"");
            // Send is synchronous. A SOAP fault answer has no SendEmailAttachmentResult element,
            // so Single throws and the test fails there.
            var answer = XDocument.Parse(Http.Send(req).Content.ReadAsStringAsync().Result);
            return answer.Descendants(Soap.Ns + "SendEmailAttachmentResult").Single().Value;
        }

        [Fact]
        public void Mailer_SendEmail_without_image_reaches_smtp_with_recipients_and_copies()
        {
            var subject = "plain-" + Uid();
            // The service's success text is compared exactly, spelling included.
            Assert.Equal("Mail Sent Sucessfully", SendEmail(subject, false, ""));
            var msg = WaitLog("smtp.log", "Subject: " + subject);
            Assert.Contains("To: to@example.com", msg);
            // With OwnCCRequired the sender's own address comes first in Cc, ahead of the
            // CCAddress that was passed.
            Assert.Contains("Cc: from@example.com, cc@example.com", msg);
            Assert.Contains("Hello", msg);
        }

        [Fact]
        public void Mailer_SendEmail_with_image_sends_the_linked_image_from_the_email_folder_only()
        {
            var subject = "image-" + Uid();
            // The uploaded image lands in the email folder. Its bytes are later looked for, base64
            // encoded, inside the message.
            var img = Upload(".png", new byte[] { 137, 80, 78, 71, 1, 2, 3, 4, 5 });
            // The same kind of content, but placed in the temp folder, to test the email-folder
            // rule.
            var outside = TempFile(".png", new byte[] { 137, 80, 78, 71, 9 });
            try
            {
                Assert.Equal("Mail Sent Sucessfully", SendEmail(subject, true, img));
                var msg = WaitLog("smtp.log", "Subject: " + subject);
                Assert.Contains("To: to@example.com", msg);
                // The image part carries Content-ID <companylogo>, which is what cid:companylogo
                // in the body resolves to.
                Assert.Contains("<companylogo>", msg);
                // The file is only nine bytes, so its base64 form is a single short run that
                // appears verbatim in the encoded part.
                Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(img)), msg);
                // A server file outside the email folder is not mailed.
                Assert.NotEqual("Mail Sent Sucessfully", SendEmail("outside-" + Uid(), true, outside));
            }
            finally { File.Delete(img); File.Delete(outside); }
        }

        [Theory]
        [InlineData("Mailer")]
        [InlineData("MasterService")]
        public void SendEmailAttachment_sends_the_file_to_every_recipient_and_copy(string service)
        {
            // The service name is part of the subject so the two theory runs never match each
            // other's log entry.
            var subject = "attach-" + service + "-" + Uid();
            var file = Upload(".txt", System.Text.Encoding.ASCII.GetBytes("attached " + subject));
            try
            {
                Assert.Equal("Mail Sent Sucessfully", SendAttachment(service, subject, true, file));
                var msg = WaitLog("smtp.log", "Subject: " + subject);
                // The empty toAddress entry leaves no gap or extra comma in the To header.
                Assert.Contains("To: t1@example.com, t2@example.com", msg);
                Assert.Contains("Cc: c1@example.com", msg);
                // The attachment takes the stored file's name, which is taken from the path
                // UploadFile answered.
                Assert.Contains("attachment; filename=" + Path.GetFileName(file), msg);
                // The HTML body is a text/html part of its own after a boundary, not the MIME preamble.
                Assert.Matches(new Regex(@"\n--[^\n]+\ncontent-type: text/html[^\n]*\n(?:[^\n]+\n)*\n<p>See attached</p>", RegexOptions.IgnoreCase), msg);
                Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(file)), msg);
            }
            finally { File.Delete(file); }
        }

        // Without an attachment the mail goes out plain;
        // a missing attachment file, a server file outside the email folder or an SMTP server that can't be reached is answered with the exception's message.
        [Theory]
        [InlineData("Mailer")]
        [InlineData("MasterService")]
        public void SendEmailAttachment_without_attachment_and_its_failures(string service)
        {
            var subject = "noattach-" + service + "-" + Uid();
            // An empty path with AttachmentAvailable false must not be opened at all, and the mail
            // still goes out.
            Assert.Equal("Mail Sent Sucessfully", SendAttachment(service, subject, false, ""));
            var msg = WaitLog("smtp.log", "Subject: " + subject);
            Assert.Contains("To: t1@example.com, t2@example.com", msg);
            Assert.DoesNotContain("attachment;", msg);

            // A path under a folder that cannot exist. The answer must be some non-empty error
            // text, not the success message.
            var missing = SendAttachment(service, "missing-" + Uid(), true, "/nonexistent/" + Uid() + ".txt");
            Assert.NotEqual("Mail Sent Sucessfully", missing);
            Assert.False(string.IsNullOrEmpty(missing));
            var outside = TempFile(".txt", System.Text.Encoding.ASCII.GetBytes("outside"));
            try { Assert.NotEqual("Mail Sent Sucessfully", SendAttachment(service, "outside-" + Uid(), true, outside)); }
            finally { File.Delete(outside); }
            // Port 1 with no attachment, relying on nothing listening there, so only the
            // connection can fail. The answer must be that failure's text.
            var refused = SendAttachment(service, "refused-" + Uid(), false, "", 1);
            Assert.NotEqual("Mail Sent Sucessfully", refused);
            Assert.False(string.IsNullOrEmpty(refused));
        }

        // Three in a row: each answer must let go of the gateway connection (Mono allows two per host).
        [Fact]
        public void SendSMS_reaches_the_gateway_with_phone_and_text()
        {
            for (int i = 0; i < 3; i++)
            {
                // A ten-digit number starting with 9, new on each pass: Next gives nine digits
                // between 100000000 and 999999998. This lets each WaitLog call find its own
                // gateway line.
                var phone = "9" + new Random().Next(100000000, 999999999);
                var ship = "SC" + Uid();
                Assert.Equal("true", Soap.Text("MasterService", "sendSMS", ("SupplierMobile", phone), ("SMSText", "1250.50"),
                    ("ShipCode", ship), ("shipperLinerName", "LinerX")));
                var line = WaitLog("sms.log", "phone=" + phone);
                // The service composes the message from ShipCode, shipperLinerName and SMSText.
                // The logged line must end with exactly that text, with the amount passed through
                // unchanged.
                Assert.EndsWith("text=DEAR CUSTOMER, INVOICE NO- DESK/" + ship + "-LinerX SENT TO YOUR MAIL ID.DUE AMOUNT RS. 1250.50", line);
            }
        }

        [Theory]
        [InlineData("MasterService")]
        [InlineData("WovenService")]
        public void FindMACAddress_answers_this_machines_MAC_without_colons(string service)
        {
            // Collects the MACs of local interfaces that are up, are not loopback and have an IPv4
            // address. PhysicalAddress.ToString gives uppercase hex with no separators, the form
            // the service must answer.
            var macs = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                .Select(n => n.GetPhysicalAddress().ToString()).ToList();
            Assert.NotEmpty(macs);
            var answer = Soap.Text(service, "FindMACAddress");
            Assert.Matches("^[0-9A-F]{12}$", answer);
            // Any one of the qualifying interfaces is accepted, since the machine may have
            // several.
            Assert.Contains(answer, macs);
        }

        [Theory]
        [InlineData("MasterService")]
        [InlineData("WovenService")]
        public void RegisterDtls_stores_what_GetMachineDtls_answers(string service)
        {
            var id = Uid();
            // Five named values are sent as one DataSet row in a table called Table. Each is then
            // read back by its own name.
            var values = new[] { ("Productname", "Target " + id), ("SerialKey", "SK-" + id), ("RegistredDate", "2024-01-02"), ("ValidUpto", "2030-12-31"), ("Owner", "Owner " + id) };
            Assert.Equal("true", Soap.Text(service, "RegisterDtls", ("xmlDoc", Soap.DataSet(Soap.Row("Table", values.Select(v => (v.Item1, (object)v.Item2)).ToArray())))));
            foreach (var (name, value) in values)
                Assert.Equal(value, Soap.Text(service, "GetMachineDtls", ("ValueName", name)));
            // An unknown name answers an empty string rather than a fault.
            Assert.Equal("", Soap.Text(service, "GetMachineDtls", ("ValueName", "NoSuchValue" + id)));
        }

        [Fact]
        public void MasterService_UploadFile_into_EmailFolder_and_DeleteFile_removes_it()
        {
            var name = "up-" + Uid() + ".txt";
            var content = System.Text.Encoding.ASCII.GetBytes("uploaded " + name);
            var path = Soap.Text("MasterService", "UploadFile", ("f", content), ("fileName", name));
            // The answer is the full server path: src/EmailFolder joined with the given name.
            Assert.Equal(Path.Combine(Site, "EmailFolder", name), path);
            Assert.Equal(content, File.ReadAllBytes(path));
            Assert.Equal("true", Soap.Text("MasterService", "DeleteFile", ("filePath", path)));
            Assert.False(File.Exists(path));

            // A name with a folder part is stored in the email folder under its own name.
            path = Soap.Text("MasterService", "UploadFile", ("f", content), ("fileName", "scans/" + name));
            // Only the file-name part of scans/... is kept, so the path equals the one from the
            // plain-name upload.
            Assert.Equal(Path.Combine(Site, "EmailFolder", name), path);
            File.Delete(path);
            // A file outside the email folder is not deleted.
            var outside = TempFile(".txt", content);
            try
            {
                // DeleteFile answers false for a path outside the email folder, and the file stays
                // where it is.
                Assert.Equal("false", Soap.Text("MasterService", "DeleteFile", ("filePath", outside)));
                Assert.True(File.Exists(outside));
            }
            finally { File.Delete(outside); }
        }

        [Fact]
        public void MasterService_GETURL_names_the_file_under_FileUpload_Files()
        {
            var name = "u-" + Uid() + ".pdf";
            var url = Soap.Text("MasterService", "GETURL", ("Fname", name));
            // The answer is a UNC-style path starting with two backslashes. After a backslash it
            // ends with the site's FileUpload/Files path, a forward slash and the name.
            Assert.StartsWith(@"\\", url);
            Assert.EndsWith(@"\" + Path.Combine(Site, "FileUpload", "Files") + "/" + name, url);
        }

        [Fact]
        public void WovenService_UploadFile_into_ComplaintMailogFolder_and_sub_folder()
        {
            // The upload root is read from the ComplaintMailogFolder appSetting in the site's
            // Web.config, so the expected path follows whatever the server is configured with.
            var folder = (string)XDocument.Load(Path.Combine(Site, "Web.config")).Descendants("add")
                .Single(e => (string)e.Attribute("key") == "ComplaintMailogFolder").Attribute("value");
            var sub = "sub-" + Uid();
            var content = new byte[] { 1, 2, 3, 250 };
            // uploadfolder names a sub-folder that the service creates under that root. The whole
            // sub-folder is removed afterwards.
            var path = Soap.Text("WovenService", "UploadFile", ("f", content), ("fileName", "mail.eml"), ("uploadfolder", sub));
            try
            {
                Assert.Equal(Path.Combine(folder, sub, "mail.eml"), path);
                Assert.Equal(content, File.ReadAllBytes(path));
                // A name with a folder part is stored in the sub-folder under its own name.
                Assert.Equal(Path.Combine(folder, sub, "other.eml"),
                    Soap.Text("WovenService", "UploadFile", ("f", content), ("fileName", "scans/other.eml"), ("uploadfolder", sub)));
            }
            finally { Directory.Delete(Path.Combine(folder, sub), true); }
        }

        [Fact]
        public void WovenService_GetUpdatedExeDate_answers_the_exes_time()
        {
            var dir = Path.Combine(Site, "TargetUpdate");
            // The service looks at this fixed file name under src/TargetUpdate. Only the file's
            // last-write time is answered, so its content does not matter.
            var exe = Path.Combine(dir, "TCMS.V.1.exe");
            Directory.CreateDirectory(dir);
            File.WriteAllText(exe, "not a real exe");
            try
            {
                var when = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
                // A fixed UTC time is set on the file. The answer is parsed with its offset and
                // compared in UTC, so the server's time zone cannot change the result.
                File.SetLastWriteTimeUtc(exe, when);
                var answer = DateTimeOffset.Parse(Soap.Text("WovenService", "GetUpdatedExeDate"), CultureInfo.InvariantCulture);
                Assert.Equal(when, answer.UtcDateTime);
            }
            finally { Directory.Delete(dir, true); }
        }

        // FileTransfer.aspx as a browser posts it: the page's hidden fields from a GET, then a multipart form with the file.
        static string Transfer(string fname, string ftype, string optype, string fileName, byte[] content)
        {
            // FCODE, FNAME, FTYPE and OPTYPE ride in the query string of both the GET and the
            // POST, so the page sees the same parameters on postback.
            var url = Soap.BaseUrl + "FileUpload/FileTransfer.aspx?FCODE=7&FNAME=" + fname + "&FTYPE=" + ftype + "&OPTYPE=" + optype;
            // The GET supplies the view-state and event-validation values that the WebForms page
            // requires before it accepts the postback.
            var page = Http.GetStringAsync(url).Result;
            var form = new MultipartFormDataContent();
            // Form-data names and file names are quoted by hand, the way browsers send them.
            void Part(HttpContent c, string name, string file = null)
            {
                c.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + name + "\"", FileName = file == null ? null : "\"" + file + "\"" };
                form.Add(c);
            }
            foreach (var field in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
                Part(new StringContent(Regex.Match(page, "id=\"" + field + "\" value=\"([^\"]*)\"").Groups[1].Value), field);
            var file = new ByteArrayContent(content);
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            Part(file, "FileUpload1", fileName);
            // Posting the button's name and value makes the page run the Attach button's click
            // handler.
            Part(new StringContent("Attach"), "btnattach");
            var answer = Http.PostAsync(url, form).Result.Content.ReadAsStringAsync().Result;
            // The outcome is the text of the lblmsg span, or empty if the answer has no such span.
            return Regex.Match(answer, "<span id=\"lblmsg\"[^>]*>([^<]*)</span>").Groups[1].Value;
        }

        [Fact]
        public void FileTransfer_upload_comes_back_through_Download()
        {
            var fname = "ft-" + Uid();
            var saved = Path.Combine(Site, "FileUpload", "Files", fname + ".txt");
            try
            {
                // OPTYPE NEW stores the upload as FNAME plus FTYPE, whatever the local file name
                // was.
                Assert.Equal("File Uploaded Successfully", Transfer(fname, ".txt", "NEW", "local name.txt", System.Text.Encoding.ASCII.GetBytes("first " + fname)));
                Assert.Equal("first " + fname, File.ReadAllText(saved));
                // EDIT overwrites the stored file. An upper-case extension still passes the .txt
                // check.
                Assert.Equal("File Reloaded Successfully", Transfer(fname, ".txt", "EDIT", "OTHER.TXT", System.Text.Encoding.ASCII.GetBytes("second " + fname)));
                var resp = Http.GetAsync(Soap.BaseUrl + "FileUpload/Download.aspx?FNAME=" + fname + "&FTYPE=.txt").Result;
                // Download serves the stored file as an attachment named FNAME plus FTYPE, and its
                // body is the second upload's content.
                Assert.Equal("attachment; filename=" + fname + ".txt", string.Join(";", resp.Content.Headers.GetValues("Content-Disposition")));
                Assert.Equal("second " + fname, resp.Content.ReadAsStringAsync().Result);
            }
            finally { File.Delete(saved); }
        }

        [Fact]
        public void FileUpload_pages_answer_their_errors()
        {
            var fname = "fe-" + Uid();
            var saved = Path.Combine(Site, "FileUpload", "Files", fname + ".pdf");
            try
            {
                // The uploaded file's extension must match FTYPE without regard to case, which is
                // why SCAN0001.PDF is accepted for .pdf.
                Assert.Equal("Invalid File Format", Transfer(fname, ".pdf", "NEW", "wrong.txt", new byte[] { 1 }));
                Assert.False(File.Exists(saved));
                Assert.Equal("File Uploaded Successfully", Transfer(fname, ".pdf", "NEW", "SCAN0001.PDF", new byte[] { 1 }));
                // A second NEW under the same name is refused, and the first content is kept.
                Assert.Equal("File Name Already Exist", Transfer(fname, ".pdf", "NEW", "AGAIN.PDF", new byte[] { 2 }));
                Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(saved));
                // A type the web server would run is not stored in its Files folder.
                Assert.Equal("Invalid File Format", Transfer(fname, ".aspx", "NEW", "page.aspx", new byte[] { 1 }));
                Assert.False(File.Exists(Path.ChangeExtension(saved, ".aspx")));
            }
            finally { File.Delete(saved); }
            // The page shows the type it was given as text.
            Assert.Contains("File Attachment(*Word &amp; PDF)", Http.GetStringAsync(Soap.BaseUrl + "FileUpload/FileTransfer.aspx?FNAME=a&FTYPE=Word%20%26%20PDF").Result);
            // Asking for a file that is not there returns a page with a script alert, not an HTTP
            // error.
            var missing = Http.GetStringAsync(Soap.BaseUrl + "FileUpload/Download.aspx?FNAME=" + fname + "&FTYPE=.pdf").Result;
            Assert.Contains("alert('This file does not exist')", missing);
        }
    }
}
