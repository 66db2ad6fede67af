/*
 * Sends a notice to a fixed support mailbox. Inform joins the subscriber ID, the HTML-encoded user
 * name and the HTML-encoded details with "<>" separators into an HTML body. SendMail sends it
 * through an SmtpClient configured from application settings and discards any send exception, so
 * Inform does not throw on delivery errors.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;

using LoadMaster.Dal;

namespace LoadMaster.DalEf
{
  public class InformVendorDal : IInformVendorDal
  {
    public void Inform(Guid subscribeID, string username, string title, string details)
    {
      string to = "support@vendor.example";
      StringBuilder sb = new StringBuilder();
      sb.Append(subscribeID);
      sb.Append("<>");
      sb.Append(WebUtility.HtmlEncode(username));
      sb.Append("<>");
      sb.Append(WebUtility.HtmlEncode(details));
      string body = sb.ToString();
      SendMail(to, title, body);
    }

    private void SendMail(string to, string title, string body)
    {
      MailMessage msg = new MailMessage();
      msg.To.Add(to);
      msg.Subject = title;
      msg.Body = body;
      msg.IsBodyHtml = true;
      SmtpClient client = new SmtpClient();
      try
      {
        client.Send(msg);
      }
      catch (Exception)
      {
      }
     
    }
  }
}
