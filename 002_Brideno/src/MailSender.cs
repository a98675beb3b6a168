/*
 * Sends one plain email over SMTP with optional file attachments, using the sender address and
 * credentials given at construction and a host that can be changed through SmtpAdress before
 * sending. Failures are not thrown: SendMail returns false and keeps the exception in
 * LastException.
 */
using System;
using System.Net.Mail;
using System.Net;

namespace Brideno
{
    public class MailSender
    {
        MailAddress fromAdress;
        string smtpAdress = "mail.example";
        NetworkCredential pass;
        /// <summary>
        /// Holds the most recent failure; a later successful send does not clear it.
        /// </summary>
        Exception lastException;

        public MailSender(MailAddress from, NetworkCredential pass)
        {
            FromAdress = from;
            Pass = pass;
        }

        public MailAddress FromAdress { get => fromAdress; set => fromAdress = value; }

        public string SmtpAdress { get => smtpAdress; set => smtpAdress = value; }

        public NetworkCredential Pass { get => pass; set => pass = value; }

        public Exception LastException { get => lastException; set => lastException = value; }

        public bool SendMail(string adr, string sub, string msg, params string[] att)
        {
            try
            {
                using (MailMessage mm = new MailMessage())
                {
                    mm.From = FromAdress;
                    mm.To.Add(adr);
                    mm.Subject = sub;
                    mm.Body = msg;
                    string[] aa = att;
                    for (int n = 0; n < aa.Length; n++)
                    {
                        // Each path is loaded as an attachment; a bad path throws inside the try
                        // and makes the call return false.
                        string a = aa[n];
                        mm.Attachments.Add(new Attachment(a));
                    }
                    // A new client is built per call, with TLS on port 25 and the stored
                    // credentials instead of default ones.
                    using (SmtpClient sc = new SmtpClient(SmtpAdress)
                    {
                        EnableSsl = true,
                        Port = 25,
                        UseDefaultCredentials = false,
                        Credentials = Pass,
                    })
                    {
                        sc.Send(mm);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                return false;
            }
        }
    }
}
