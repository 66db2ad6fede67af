/*
 * Builds a message body from the subscriber ID, the user name and the details, joined by "<>", and
 * sends it as HTML by SMTP to one fixed recipient, with the title as subject. Errors raised by
 * Send are swallowed.
 */
using System;
using System.Net.Mail;
using LoadMaster.DataAccess;
using System.Text;

namespace LoadMaster.DalEf
{
    public class InformVendorDal : IInformVendorDal
    {
        public void Inform(Guid subscribeID, string username, string title, string details)
        {
            string to = "vendor@mail.example";
            StringBuilder b = new StringBuilder();
            b.Append(subscribeID);
            b.Append("<>");
            b.Append(username);
            b.Append("<>");
            b.Append(details);
            string body = b.ToString();

            SendMail(to, title, body);
        }

        private void SendMail(string to, string title, string body)
        {
            MailMessage m = new MailMessage();
            m.To.Add(to);
            m.Subject = title;
            m.Body = body;
            m.IsBodyHtml = true;

            // The parameterless SmtpClient takes its host and sender settings from the application
            // configuration.
            SmtpClient s = new SmtpClient();

            try
            {
                s.Send(m);
            }
            catch (Exception)
            {
                // 发送Email出现错误，但后续操作永不受其影响
            }
        }
    }
}
