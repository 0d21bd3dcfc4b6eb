/*
 * Sends mail either through an SMTP client or by handing a mailto link to the platform. SendMail
 * builds one message for a list of recipients, sets up a default SMTP client the first time none
 * is assigned, and sends synchronously. SendMailMobile only opens a URL and reports nothing back.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

public class scr_MailSender : MonoBehaviour {

	public SmtpClient SmtpServer { get; set; }

	/// <summary>
	/// Defaults the smtp server config.
	/// </summary>
	private void DefaultSmtpServerConfig()
	{
		SmtpServer = new SmtpClient("smtp.gmail.com");
		SmtpServer.Port = 587;
		SmtpServer.Credentials = new NetworkCredential("sender@mail.example", "YOUR_PASSWORD");
		SmtpServer.EnableSsl = true;
		// This callback is set on the process-wide ServicePointManager, so it applies to every
		// later TLS connection, accepting a certificate only when there are no policy errors.
		ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificat, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{ return sslPolicyErrors == SslPolicyErrors.None; };
	}

	/// <summary>
	/// Sends the mail.
	/// </summary>
	/// <returns><c>true</c>, if mail was sended, <c>false</c> otherwise.</returns>
	/// <param name="recipient">Recipient.</param>
	/// <param name="subject">Subject.</param>
	/// <param name="body">Body.</param>
	/// <param name="from">From.</param>
	public bool SendMail(List<string> recipient, string subject, string body, string from = "")
	{
		MailMessage mail = new MailMessage ();
		// The sender must be a valid address; MailAddress throws on the empty default, before the
		// recipient check.
		mail.From = new MailAddress(from);

		// An empty list returns false without contacting any server.
		if (recipient.Count > 0) 
		{
			Debug.Log("Start Sending Mail");

			foreach (string mailAdd in recipient) {
				mail.To.Add(mailAdd);
			}

			mail.Subject = subject;
			mail.Body = body;

			// Configured lazily, so an SmtpServer assigned beforehand is kept as is.
			if (SmtpServer == null) {
				DefaultSmtpServerConfig ();
			}

			try
			{
				SmtpServer.Send(mail);
			}
			catch (System.Exception)
			{
				// The exception reaches the caller, so true is returned only after Send completes.
				throw;
			}
			Debug.Log("Start Sended successfully");

			return true;
		}

		return false;
	}

	public static void SendMailMobile(string recipient = "", string subject = "", string body = "")
	{
		// The values are joined into the URL without escaping.
		Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" +body);
	}
}
