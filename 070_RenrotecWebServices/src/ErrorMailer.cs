/*
 * Keeps a lazily created singleton that holds the system administrators' email addresses and sends
 * error mails to them through the SMTP manager. The static constructor subscribes to system
 * settings changes, and the handler rebuilds the instance so the address list is reloaded.
 * Failures while loading addresses or sending are logged and never thrown to the caller.
 */
using System.Collections.Generic;
using System.Net.Mail;
using System.Reflection;
using log4net;
using Renrotec.Common.Utils;
using Renrotec.SmtpManagement;

namespace Renrotec.WebServices
{
    public class ErrorMailer
    {
        readonly List<MailAddress> _administrators = new List<MailAddress>();

        private static readonly ILog Log;
        private static readonly object access;

        private static ErrorMailer _instance;

        private ErrorMailer()
        {
            try
            {
                // If loading fails or an address is malformed, the exception ends the loop.
                // Addresses added before it are kept and the rest are skipped.
                var administrators = SystemSettingsHelper.GetSystemAdministratorEmailList();

                foreach (var address in administrators)
                {
                    _administrators.Add(new MailAddress(address));
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        static ErrorMailer()
        {
            Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            access = new object();

            SystemSettings.Instance.ValuesChanged += new System.EventHandler(SystemSettings_ValuesChanged);
        }

        private static void SystemSettings_ValuesChanged(object sender, System.EventArgs e)
        {
            lock (access)
            {
                // Only an instance that already exists is replaced; if none exists yet, the next
                // Instance call loads the current settings anyway. Callers still holding the old
                // reference keep its old address list.
                if (_instance != null)
                {
                    Log.InfoFormat("SystemSettings Change Handler:  Refreshing ErrorMailer Instance");
                    _instance = new ErrorMailer();
                }
            }
        }

        public static ErrorMailer Instance
        {
            get
            {
                lock (access)
                {
                    if (_instance == null) _instance = new ErrorMailer();
                }
                return _instance;
            }
        }

        public void SendEmail(string subject, string message)
        {
            try
            {
                // With no addresses, no mail is sent and only a warning is logged.
                if (_administrators.Count > 0)
                {
                    string msg = string.Format("From Site Id:  {0}, Message = {1}", Renrotec.Common.Utils.ApplicationSettings.SiteServerId, message);
                    SmtpManager.Instance.SendMail(subject, msg, _administrators, false, string.Empty);
                }
                else
                {
                    Log.WarnFormat("Missing system administrator email. Unable to send email for: {0}", subject);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
