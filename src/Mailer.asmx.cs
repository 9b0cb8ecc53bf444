/*
 * Two web methods send HTML mail through an SMTP server chosen per call, logging in with the
 * sender address and password. SendEmail sends to one recipient, either with an inline image
 * linked into an HTML alternate view or as a plain HTML body with optional CCs.
 * SendEmailAttachment takes arrays of To and CC addresses, skipping empty entries, and can attach
 * one file. Both find the image or attachment by file name in a server folder mapped from the
 * application root, and both report the outcome as a string: a fixed success text or the caught
 * exception's message. Each call builds its own client and message, so no state is shared.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Web.Services.Protocols;


using System.Net;
using System.Net.Mail;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Management;
using System.Security.Principal;



namespace CALLAVEL.TARGET.BS.WebService
{
    /// <summary>
    /// Summary description for Mailer
    /// </summary>
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class Mailer : System.Web.Services.WebService
    {
        #region Methods

        /// <summary>
        /// Any exception is caught and its message returned instead of the success text, so callers
        /// must compare strings. A null string reaching a .Length read becomes such a message too.
        /// </summary>
        [WebMethod(Description = "Send Mail")]
        public string SendEmail(string FromMail, string Password, string SMTPServer, int SMTPPort, string Subject, string MailBody, string toAddress, bool SSLRequired, bool ImageAvailable, string ServiceImagePath, bool OwnCCRequired, string CCAddress)
        {
            // Declared outside the try so the catch block can dispose the image if sending fails.
            SmtpClient mailServer = null;
            LinkedResource Img = null;

            try
            {
                mailServer = new SmtpClient();

                mailServer.Host = SMTPServer;
                mailServer.Port = SMTPPort;
                mailServer.EnableSsl = SSLRequired;
                // The sender address doubles as the SMTP user name.
                mailServer.Credentials = new System.Net.NetworkCredential(FromMail, Password);

                mailServer.DeliveryMethod = SmtpDeliveryMethod.Network;

                System.Net.Mail.MailMessage mailObject = new System.Net.Mail.MailMessage();

                // Short-circuit && means ServiceImagePath is read only when ImageAvailable is
                // true. With a false flag or an empty path, the plain branch runs.
                if (ImageAvailable && ServiceImagePath.Length > 0)
                {
                    // Only the file name is kept, so "C:\temp\logo.png" becomes "logo.png" and is
                    // looked up under the mapped storage folder. The two parts are joined by plain
                    // concatenation, with no separator added.
                    Img = new LinkedResource(System.Web.Hosting.HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage) + System.IO.Path.GetFileName(ServiceImagePath));
                    AlternateView av = AlternateView.CreateAlternateViewFromString(MailBody, null, "text/html");

                    // MailBody must reference the image as cid:companylogo for it to display
                    // inline.
                    Img.ContentId = "companylogo";
                    av.LinkedResources.Add(Img);

                    mailObject.From = new System.Net.Mail.MailAddress(FromMail);
                    mailObject.To.Add(new System.Net.Mail.MailAddress(toAddress));
                    mailObject.Subject = Subject;
                    mailObject.IsBodyHtml = true;
                    // Body stays empty because the HTML travels in the alternate view. This branch
                    // adds no CC, whatever OwnCCRequired and CCAddress hold.
                    mailObject.Body = "";
                    mailObject.AlternateViews.Add(av);

                    mailServer.Send(mailObject);

                    // Releases the image file once the message has been sent.
                    Img.Dispose();

                    return "Mail Sent Sucessfully";
                }
                else
                {
                    mailObject.From = new System.Net.Mail.MailAddress(FromMail);

                    // Copies the sender on the message.
                    if (OwnCCRequired)
                    {
                        mailObject.CC.Add(new System.Net.Mail.MailAddress(FromMail));
                    }

                    // An empty CCAddress adds no CC, but a null one throws.
                    if (CCAddress.Length > 0) mailObject.CC.Add(new System.Net.Mail.MailAddress(CCAddress));

                    mailObject.To.Add(new System.Net.Mail.MailAddress(toAddress));
                    mailObject.Subject = Subject;
                    mailObject.Body = MailBody;
                    mailObject.IsBodyHtml = true;
                    mailServer.Send(mailObject);

                    return "Mail Sent Sucessfully";
                }
               
            }
            catch(Exception ex)
            {
                if (Img != null) Img.Dispose();
                return ex.Message;
            }

        }

        /// <summary>
        /// Follows the same string-result contract as SendEmail. A null array or a null element
        /// throws and is returned as its message.
        /// </summary>
        [WebMethod(Description = "Send Mail Attachment")]
        public string SendEmailAttachment(string FromMail, string Password, string SMTPServer, int SMTPPort, string Subject, string MailBody, string[] toAddress, string[] CCAddress, bool SSLRequired, bool AttachmentAvailable, string ServiceAttachmentPath)
        {
            Attachment attachment = null;
            try
            {
                SmtpClient mailServer = new SmtpClient();
                
                mailServer.Host = SMTPServer;
                mailServer.Port = SMTPPort;
                mailServer.EnableSsl = SSLRequired;
                mailServer.Credentials = new System.Net.NetworkCredential(FromMail, Password);

                System.Net.Mail.MailMessage mailObject = new System.Net.Mail.MailMessage();
                AlternateView av;

                

                if (AttachmentAvailable && ServiceAttachmentPath.Length > 0)
                {
                    // The same file-name lookup as in SendEmail, but here the file is added as an
                    // attachment rather than linked inline.
                    attachment = new Attachment(System.Web.Hosting.HostingEnvironment.MapPath(TBS.Common.EmailFolder.ServerTransientStorage) + System.IO.Path.GetFileName(ServiceAttachmentPath));
                    // The view carries MailBody as HTML with no linked resources, while Body stays
                    // empty.
                    av = AlternateView.CreateAlternateViewFromString(MailBody, null, "text/html");

                    mailObject.From = new System.Net.Mail.MailAddress(FromMail);
                    // Empty entries are skipped. A malformed non-empty address throws and aborts
                    // the whole send.
                    for (int Count = 0; Count < toAddress.Length; Count++)
                    {
                        if (toAddress[Count].Length > 0)
                        {
                            mailObject.To.Add(new System.Net.Mail.MailAddress(toAddress[Count]));
                        }
                    }

                    for (int Count = 0; Count < CCAddress.Length; Count++)
                    {
                        if (CCAddress[Count].Length > 0)
                        {
                            mailObject.CC.Add(new System.Net.Mail.MailAddress(CCAddress[Count]));
                        }
                    }

                    mailObject.Subject = Subject;
                    mailObject.IsBodyHtml = true;
                    mailObject.Body = "";
                    mailObject.Attachments.Add(attachment);
                    mailObject.AlternateViews.Add(av);
                    
                    
                }
                else
                {
                    mailObject.From = new System.Net.Mail.MailAddress(FromMail);
                    for (int Count = 0; Count < toAddress.Length; Count++)
                    {
                        if (toAddress[Count].Length > 0)
                        {
                            mailObject.To.Add(new System.Net.Mail.MailAddress(toAddress[Count]));
                        }
                    }

                    for (int Count = 0; Count < CCAddress.Length; Count++)
                    {
                        if (CCAddress[Count].Length > 0)
                        {
                            mailObject.CC.Add(new System.Net.Mail.MailAddress(CCAddress[Count]));
                        }
                    }

                    mailObject.Subject = Subject;
                    mailObject.Body = MailBody;
                    mailObject.IsBodyHtml = true;
                }
               
                // One send serves both branches. If no To or CC address remains after skipping
                // empties, Send throws.
                mailServer.Send(mailObject);
               
                // Releases the attached file after a successful send.
                if (attachment != null) attachment.Dispose();

                return "Mail Sent Sucessfully";
            }
            catch(Exception ex)
            {
                // Also releases the file when building or sending the message failed.
                if (attachment != null) attachment.Dispose();
                return ex.Message;
            }
        }
        #endregion
    }
}
