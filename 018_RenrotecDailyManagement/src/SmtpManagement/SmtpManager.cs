using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.SmtpManagement
{
    /// <summary>
    /// Sends mail through the site's SMTP server, configured by the "Email" system settings
    /// (SMTPHost, SMTPPort, SMTPFromAddress, SMTPUseSSL, SMTPSSLUserName, SMTPSSLPassword), read at
    /// each send so that setting changes apply at once.
    /// </summary>
    public class SmtpManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string EmailSubsystem = "Email";

        private static readonly SmtpManager _instance = new SmtpManager();

        public static SmtpManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The reference goes into the log lines only; SmtpException reaches the caller.
        /// </summary>
        public void SendMail(string subject, string body, IList<MailAddress> mailAddresses, bool sendAsHtml, string reference)
        {
            var settings = SystemSettings.Instance;
            var host = settings.GetSettingValue(EmailSubsystem, "SMTPHost");
            int port;
            if (!int.TryParse(settings.GetSettingValue(EmailSubsystem, "SMTPPort"), out port))
                port = 25;

            using (var message = new MailMessage())
            using (var client = new SmtpClient(host, port))
            {
                message.From = new MailAddress(settings.GetSettingValue(EmailSubsystem, "SMTPFromAddress"));
                foreach (var address in mailAddresses)
                    message.To.Add(address);
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = sendAsHtml;

                client.EnableSsl = settings.GetSettingValue(EmailSubsystem, "SMTPUseSSL") == "1";
                var userName = settings.GetSettingValue(EmailSubsystem, "SMTPSSLUserName");
                if (!string.IsNullOrEmpty(userName))
                    client.Credentials = new NetworkCredential(userName, settings.GetSettingValue(EmailSubsystem, "SMTPSSLPassword"));

                Log.InfoFormat("Sending mail '{0}' to {1} recipient(s) through {2}:{3} {4}", subject, mailAddresses.Count, host, port, reference);
                client.Send(message);
            }
        }
    }
}
