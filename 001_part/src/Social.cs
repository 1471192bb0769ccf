/*
 * Mails design-project pages over SMTP, builds share URLs for VKontakte, Facebook and Twitter, and
 * uploads exported pages to a server through form requests. Every collaborator is reached through
 * links: the exporter fills designProjectPages_bytes or pagesBytes, the requester sends forms and
 * reports whether an upload was accepted, and the GUI manager shows and closes a wait window
 * around each step. ShareDesignProject first runs ShareDesignProject_CreateAndUpload and then
 * reads createdProjectUri_full and firstPageThumbUri_full. On a checksum match those values come
 * from an earlier upload; otherwise they hold whatever the upload request left, starting from
 * empty. After each upload or mail the page slots are replaced with empty arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Net;
using System.Net.Mail;
using System;

/// <summary>
/// Several methods write through links.social rather than to this instance. That is the same state
/// only when links.social points at this component.
/// </summary>
public class Social : MonoBehaviour
{
	/// <summary>
	/// Holds the references to the other managers; every dependency in this class is reached
	/// through it.
	/// </summary>
	public Links links;
	
	public List<string> mailsToSendDesignProject = new List<string>();
	public int countMails;
	/// <summary>
	/// Set false at the start of each SendMail_SMTP call and true only after Send returns without
	/// an exception.
	/// </summary>
	public bool mailSendDone;
	[HideInInspector]
	public string welrivexDomainLink = "http://welrivex.example";
	[HideInInspector]
	public string prinevelPlayerLink = "http://belletro.example/prinevel/player/WebPlayer.html";
	[HideInInspector]
	public string pictureLink = string.Empty;
	/// <summary>
	/// Three page slots filled by the file export. The design-project upload adds each non-null
	/// slot as image1 to image3, and both upload paths replace every slot with an empty array
	/// afterwards.
	/// </summary>
	public byte[][] designProjectPages_bytes = new byte[3][];
	/// <summary>
	/// Page slots filled by the mail export. SendMail_SMTP attaches only non-empty slots, so the
	/// empty arrays left after a send add no attachments on a later call.
	/// </summary>
	public byte[][] pagesBytes = new byte[3][];
	
	// После создания дизайн-проекта здесь появляются следующие полезные данные,
	// можно использовать их, если другие кнопки вызываются после нужной
	[HideInInspector]
	public string createdProjectUri = string.Empty;
	[HideInInspector]
	public string createdProjectUri_full = string.Empty;
	[HideInInspector]
	public string createdProjectIndex = string.Empty;
	/// <summary>
	/// Empty after a successful send; otherwise it holds the exception message from address parsing
	/// or from Send.
	/// </summary>
	public string mailSendStatus = string.Empty;
	[HideInInspector]
	public string firstPageThumbUri = string.Empty;
	[HideInInspector]
	public string firstPageThumbUri_full = string.Empty;

	/// <summary>
	/// Sends synchronously, so the calling frame waits until the server answers or the send fails.
	/// The outcome is reported through mailSendDone and mailSendStatus, not through a return value
	/// or an exception.
	/// </summary>
	public void SendMail_SMTP(string _from, List<string> _to, string _subject, string _body, byte[][] _files)
	{
		// Cleared first so a caller polling the flag never sees true left over from an earlier
		// send.
		links.social.mailSendDone = false;

		string smtpServer_address = "smtp.mailgun.org";
		int smtpServer_port = 587;
		string smtpServer_login = "YOUR_SMTP_LOGIN";
		string smtpServer_password = "YOUR_SMTP_PASSWORD";
		bool smtpServer_allowSSL = true;
		int smtpServer_port_result = 0;
		if (links.settingsManager.customMailServer_port != string.Empty)
		{
			try
			{
				smtpServer_port_result = Convert.ToInt32(links.settingsManager.customMailServer_port);
			}
			catch
			{}
		}
		
		// Each server setting falls back to its built-in value when the default-server flag is set
		// or the custom value is empty, while SSL depends only on the flag. For example, with the
		// flag off, a custom host and password set and the login left empty, the custom host and
		// password are used with the built-in login.
		string emailServer_host = links.settingsManager.customMailServer_defaultMailServer || links.settingsManager.customMailServer_adress == string.Empty ? smtpServer_address : links.settingsManager.customMailServer_adress;
		int testMailServer_port = links.settingsManager.customMailServer_defaultMailServer || links.settingsManager.customMailServer_port == string.Empty ? smtpServer_port : smtpServer_port_result;
		string testMailServer_username = links.settingsManager.customMailServer_defaultMailServer || links.settingsManager.customMailServer_login == string.Empty ? smtpServer_login : links.settingsManager.customMailServer_login;
		string testMailServer_password = links.settingsManager.customMailServer_defaultMailServer || links.settingsManager.customMailServer_password == string.Empty ? smtpServer_password : links.settingsManager.customMailServer_password;
		bool testMailServer_allowSSL = links.settingsManager.customMailServer_defaultMailServer ? smtpServer_allowSSL : links.settingsManager.customMailServer_allowSSL;
		// The password is masked in the log, but the login is printed as is.
		print ("SendMail_SMTP. host/port: " + emailServer_host + "/" + testMailServer_port + "\nusername/passowrd: " + testMailServer_username + "/" + "********" + "\nSSL: " + testMailServer_allowSSL);

        MailMessage mail = new MailMessage();
        try
        {
            mail.From = new MailAddress(_from);
			for (int i = 0; i < _to.Count; i++)
			{
				// Null, empty and the placeholder address are skipped. With no valid recipient,
				// Send fails and the error lands in mailSendStatus. A malformed address lands
				// there from the catch below.
				if (_to[i] != null && _to[i] != string.Empty && _to[i] != "example@mail.ru")
					mail.To.Add(new MailAddress(_to[i]));
			}
        }
        catch (Exception ex)
        {
			links.social.mailSendDone = false;
			links.social.mailSendStatus = ex.Message;
			return;
        }
        mail.Subject = _subject;
        mail.Body = _body;
		
		// Attachments are named by slot position, so with slot 0 empty and slot 2 filled the only
		// attachment is "Page 3.jpg".
		if (_files != null)
		{
			for (int i = 0; i < _files.Length; i++)
			{
				if (_files[i] != null && _files[i].Length > 0)
				{
					System.IO.MemoryStream ms = new System.IO.MemoryStream(_files[i]);
					Attachment att = new Attachment(ms, "Page " + (i + 1) + ".jpg");
					att.ContentType.MediaType = "image/jpeg";
					att.ContentDisposition.Inline = false;
					att.ContentDisposition.DispositionType = "attachment";
					mail.Attachments.Add(att);
				}
			}
		}
        // Credentials are always given explicitly. UseDefaultCredentials is off so that the
        // identity of the running process is not sent instead.
        SmtpClient SmtpServer = new SmtpClient(emailServer_host, testMailServer_port);
        SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network; // Отправлять по сети
        SmtpServer.UseDefaultCredentials = false;
        SmtpServer.Credentials = new NetworkCredential(testMailServer_username, testMailServer_password);			
        SmtpServer.EnableSsl = testMailServer_allowSSL;
        try
        {
			print("Email sending...");
           	SmtpServer.Send(mail);
			links.social.mailSendDone = true;
			links.social.mailSendStatus = string.Empty;
			print("Email sent!");
        }
        catch (Exception ex)
        {
			print("The email was not sent.");
			print ("Error message: " + ex.Message);
			links.social.mailSendDone = false;
			links.social.mailSendStatus = ex.Message;
        }
		print("Метод выполнен");
	}
	
	/// <summary>
	/// Builds a share URL that promotes the service itself rather than a project. The text, link
	/// and picture depend on isWelrivexVersion. The method closes the wait window at the end, even
	/// though it never opens one itself.
	/// </summary>
	public IEnumerator ShareAboutPrinevel(ShareTarget _target)
	{
		yield return null;
	
		string title = string.Empty;
		string description = string.Empty;
		string caption = string.Empty;
		string hashtags = string.Empty;
		string link = string.Empty;
		string uri = string.Empty;

		if (_target == ShareTarget.Vkontakte)
		{
			title = links.settingsManager.isWelrivexVersion ? "welrivex.example" : Translator.GetString("СанВиз");
			description = links.settingsManager.isWelrivexVersion ? "welrivex.example - создание дизайн-проектов ванных комнат online. Удобный выбор из 1000 коллекций керамической плитки. Быстрая покупка и доставка по всей России." + "\n" + welrivexDomainLink : Translator.GetString("Сервис по созданию дизайн-проектов ванных комнат «СанВиз»") + "\n" + prinevelPlayerLink;
			pictureLink = "http://prinevel.example/uploads/others/terminal_icon_for_socials.png";
			link = links.settingsManager.isWelrivexVersion ? welrivexDomainLink : prinevelPlayerLink;
			// Each parameter is escaped separately; the image is left empty for the welrivex build.
			uri = "http://vkontakte.ru/share.php?url=" + WWW.EscapeURL(link) +
				"&image=" + WWW.EscapeURL(links.settingsManager.isWelrivexVersion ? string.Empty : pictureLink) +		
				"&title=" + WWW.EscapeURL(title) +
				"&description=" + WWW.EscapeURL(description) +
				"&noparse=" + WWW.EscapeURL("true");
		}
		else if (_target == ShareTarget.Facebook)
		{
			title = links.settingsManager.isWelrivexVersion ? "welrivex.example" : Translator.GetString("СанВиз");
			caption = links.settingsManager.isWelrivexVersion ? "welrivex.example - создание дизайн-проектов ванных комнат online. Удобный выбор из 1000 коллекций керамической плитки. Быстрая покупка и доставка по всей России" : Translator.GetString("Сервис по созданию дизайн-проектов ванных комнат «СанВиз»");
			description = links.settingsManager.isWelrivexVersion ? "www.welrivex.example" : "www.belletro.example";
			pictureLink = "http://prinevel.example/uploads/others/terminal_icon_for_socials.png";
			link = links.settingsManager.isWelrivexVersion ? welrivexDomainLink : prinevelPlayerLink;
			uri = "http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=" + WWW.EscapeURL(link) +
				"&picture=" + WWW.EscapeURL(links.settingsManager.isWelrivexVersion ? string.Empty : pictureLink) +
				"&name=" + WWW.EscapeURL(title) +
				"&caption=" + WWW.EscapeURL(caption) +
				"&description=" + WWW.EscapeURL(description) +
				"&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com");
		}
		else if (_target == ShareTarget.Twitter)
		{
			title = links.settingsManager.isWelrivexVersion ? "welrivex.example - создание дизайн-проектов ванных комнат online.\nПокупка и доставка плитки по России.\nwww.welrivex.example" : Translator.GetString("Сервис по созданию дизайн-проектов ванных комнат «СанВиз»") + "\nwww.belletro.example";
			hashtags = links.settingsManager.isWelrivexVersion ? "welrivex.example" : "prinevel";
			link = links.settingsManager.isWelrivexVersion ? welrivexDomainLink : prinevelPlayerLink;
			uri = "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(title) +
				"&url=" + WWW.EscapeURL(link) +
				"&hashtags=" + WWW.EscapeURL(hashtags) +
				"&related=" + WWW.EscapeURL(string.Empty) + 
				"&lang=" + WWW.EscapeURL("ru");
		}

		// In the Windows editor the URL opens directly. Elsewhere the hosting page's OpenURL
		// function receives the URL with a prompt and a button label, and the second URL slot is
		// left empty.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL(uri);
		}
		else
		{
   			Application.ExternalCall ("OpenURL", uri, string.Empty, Translator.GetString("Переход к публикации"), Translator.GetString("Перейти"));
		}
		
		links.guiManager.CloseWaitWindow();
	}
	
	/// <summary>
	/// Uploads the project, or reuses an earlier upload, and then shares its link. If the upload is
	/// not accepted, the method shows the upload status window and stops; for mail it also opens
	/// the order-info window.
	/// </summary>
	public IEnumerator ShareDesignProject(ShareTarget _target, string _mailAdress)
	{
		string title = string.Empty;
		string description = string.Empty;
		string caption = string.Empty;
		string hashtags = string.Empty;
		string link = string.Empty;
		string uri = string.Empty;
		
		links.guiManager.OpenWaitWindow("Идёт публикация дизайн-проекта");
		yield return StartCoroutine(ShareDesignProject_CreateAndUpload());
		
		if (!links.requester.uploadDesignProjectAccepted)
		{
			if (_target != ShareTarget.Mail)
			{
				links.guiManager.CloseWaitWindow();
				links.guiManager.OpenCloseUploadDesignProjectStatusWindow(true);
			}
			else
			{
				links.guiManager.CloseWaitWindow();
				links.guiManager.OpenCloseUploadDesignProjectStatusWindow(true);
				links.guiManager.OpenCloseOrderPostInfoWindow(true);
			}
			
			yield break;
		}
		
		// The upload step closes the wait window when it ends, so the window is reopened here for
		// the sharing phase.
		links.guiManager.OpenWaitWindow("Идёт публикация дизайн-проекта");
		
		if (_target == ShareTarget.Vkontakte)
		{
			title = Translator.GetString("Дизайн-проект ванной бесплатно!");
			description = Translator.GetString("Мой дизайн-проект ванной комнаты в магазине ") + links.settingsManager.storeDomain.Replace("http://", string.Empty);
			pictureLink = links.social.firstPageThumbUri_full;
			link = createdProjectUri_full;
			uri = "http://vkontakte.ru/share.php?url=" + WWW.EscapeURL(link) +
				"&image=" + WWW.EscapeURL(pictureLink) +		
				"&title=" + WWW.EscapeURL(title) +
				"&description=" + WWW.EscapeURL(description) +
				"&noparse=" + WWW.EscapeURL("true");
		}
		else if (_target == ShareTarget.Facebook)
		{
			title = Translator.GetString("Дизайн-проект ванной бесплатно!");
			caption = Translator.GetString("Мой дизайн-проект ванной комнаты в магазине ") + links.settingsManager.storeDomain.Replace("http://", string.Empty);
			description = string.Empty;
			pictureLink = links.social.firstPageThumbUri_full;
			link = createdProjectUri_full;
			uri = "http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=" + WWW.EscapeURL(link) +
				"&picture=" + WWW.EscapeURL(pictureLink) +
				"&name=" + WWW.EscapeURL(title) +
				"&caption=" + WWW.EscapeURL(caption) +
				"&description=" + WWW.EscapeURL(description) +
				"&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com");
		}
		else if (_target == ShareTarget.Twitter)
		{
			title = Translator.GetString("Мой дизайн-проект ванной комнаты в магазине ") + links.settingsManager.storeDomain.Replace("http://", string.Empty) + " ";
			hashtags = "prinevel";
			link = createdProjectUri_full;
			uri = "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(title) +
				"&url=" + WWW.EscapeURL(link) +
				"&hashtags=" + WWW.EscapeURL(hashtags) +
				"&related=" + WWW.EscapeURL(string.Empty) + 
				"&lang=" + WWW.EscapeURL("ru");
		}
		else if (_target == ShareTarget.Mail && !links.settingsManager.isTalraniaVersion)
		{
			// For mail, the body is the order number followed by the project link, and it goes out
			// through the requester rather than SMTP. In the talrania build no mail is sent, but
			// the link is still opened below.
			link = createdProjectUri_full;
			string orlu_mailDisignDetails = Translator.GetString(@"Здравствуйте. Номер вашего заказа: ") + links.parser.orderIndex + "\n";
			orlu_mailDisignDetails += Translator.GetString("Вы можете посмотреть ваш дизайн-проект, перейдя по нижеследующей ссылке") + ":\r\n";
			string body = orlu_mailDisignDetails + link;
			links.requester.SendMailAsRequest(_mailAdress, Translator.GetString("Дизайн-проект от СанВиза"), body);
		}
		
		// Opens both the project link and the share URL. For mail, uri is still empty at this
		// point.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL(link);
			Application.OpenURL(uri);
		}
		else
		{
   			Application.ExternalCall ("OpenURL", link, uri, Translator.GetString("Перейти к просмотру дизайн-проекта?"), Translator.GetString("Посмотреть"));
		}
		
		links.guiManager.CloseWaitWindow();
		
		if (_target == ShareTarget.Mail)
			links.guiManager.OpenCloseOrderPostInfoWindow(true);
	}


	/// <summary>
	/// Clears the project fields and then takes one of two paths: it reuses a previous upload whose
	/// checksum matches, or it exports and uploads new pages. Both paths send an uploadProgect
	/// request and close the wait window at the end.
	/// </summary>
	public IEnumerator ShareDesignProject_CreateAndUpload()
	{
		createdProjectIndex = string.Empty;
		createdProjectUri = string.Empty;
		createdProjectUri_full = string.Empty;
		firstPageThumbUri = string.Empty;
		links.social.firstPageThumbUri_full = string.Empty;
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт подготовка дизайн-проекта."), false);
		
		string checkSum = string.Empty;
		// Если мы проводим проверку на повторы, то мы проверяем результаты предыдущих запросов uploadProgect
		if (links.settingsManager.allowCheckDuplicatesForDesignProjects)
		{
			checkSum = links.budgeter.GetCheckSumForDesignProject();
			foreach (CheckSumForDesignProject checkSum_old in links.requester.checkSumsForDesignProjects)
			{
				// An empty checksum never matches, so it always leads to a new export and upload.
				if (checkSum == checkSum_old.checkSum && checkSum != string.Empty)
				{
					createdProjectIndex = checkSum_old.createdProjectIndex;
					createdProjectUri = checkSum_old.createdProjectUri;
					createdProjectUri_full = checkSum_old.createdProjectUri_full;
					links.social.firstPageThumbUri = checkSum_old.firstPageThumbUri;
					links.social.firstPageThumbUri_full = checkSum_old.firstPageThumbUri_full;	
					break;
				}
			}
		}


		
		// Two end-of-frame waits give the wait window time to render before export or the request
		// starts.
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (createdProjectUri_full == string.Empty)
		{
			// Export is awaited so that it fills designProjectPages_bytes before the form reads
			// them.
			yield return StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, "123", true));
		
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта.\nЭто может занять до 5 минут."), false);
			
			for (int i = 0; i < 2; i++)
			{
				yield return new WaitForEndOfFrame();
			}
		
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта") + ".", false);

			for (int i = 0; i < 2; i++)
			{
				yield return new WaitForEndOfFrame();
			}

			WWWForm form = new WWWForm();
			form.AddField("reason", "uploadProgect");
			// The tic IDs are joined into a bracketed list. For tics with IDs 4, 7 and 9 the field
			// is "[4, 7, 9]", and with no tics it is "[]".
			string ids = "[";
			for (int i = 0; i < links.budgeter.budgetTics.Count; i++)
			{
				UsedTic bt = links.budgeter.budgetTics[i];
				ids += bt.tic.ticID;
				if (i < links.budgeter.budgetTics.Count - 1)
					ids += ", ";
			}
			ids += "]";
			form.AddField("ids", ids);

			for (int i = 0; i < designProjectPages_bytes.Length; i++)
			{
				if (designProjectPages_bytes[i] == null) continue;
				form.AddBinaryData("image" + (i + 1), designProjectPages_bytes[i], null, "image/jpeg");
			}

			// On a new upload the URI fields are sent empty; only the duplicate path fills them.
			form.AddField("orderIndex", links.parser.orderIndex);
			form.AddField("designProjectUri", string.Empty);
			form.AddField("designProjectThumbnailUri", string.Empty);
			string printText = "Запрос uploadProgect\n";
			printText += "ids: " + ids + "\n";
			for (int i = 0; i < designProjectPages_bytes.Length; i++)
			{
				if (designProjectPages_bytes[i] != null)
					printText += "image" + (i + 1) + ": " + designProjectPages_bytes[i].Length + "\n";
			}
			printText += links.parser.orderIndex + "\n";
			print(printText);
			
			
			yield return StartCoroutine(links.requester.SendRequest(form, "uploadProgect"));

			// Stores the URIs now in the fields under the checksum computed before export. A later
			// call with the same checksum can then skip the export and the image upload.
			if (links.settingsManager.allowCheckDuplicatesForDesignProjects)
			{
				links.requester.checkSumsForDesignProjects.Add(new CheckSumForDesignProject(checkSum, createdProjectIndex, createdProjectUri, createdProjectUri_full, links.social.firstPageThumbUri, links.social.firstPageThumbUri_full));
			}
			
			// Each slot is replaced with an empty array rather than left null. A slot that is not
			// null is still added to the next form even if nothing refills it.
			for (int i = 0; i < designProjectPages_bytes.Length; i++)
			{
				designProjectPages_bytes[i] = null;
				designProjectPages_bytes[i] = new byte[0];
			}
		}
		else // Если при отправке дизайн-проекта был обнаружен полный дпубликат (совпала контрольная сумма)
		{
			// A duplicate sends no images or ids, only the order index and the URIs taken from the
			// matching earlier upload.
			WWWForm form = new WWWForm();
			form.AddField("reason", "uploadProgect");
			form.AddField("orderIndex", links.parser.orderIndex);
			form.AddField("designProjectUri", createdProjectUri_full);
			form.AddField("designProjectThumbnailUri", links.social.firstPageThumbUri_full);
			string printText = "Запрос uploadProgect\n";
			printText += links.parser.orderIndex + "\n";
			print(printText);
			print("orderIndex (uploadProgect): " + links.parser.orderIndex);
			yield return StartCoroutine(links.requester.SendRequest(form, "uploadProgect"));
		}
		
		links.guiManager.CloseWaitWindow();
	}
	
	
	/// <summary>
	/// Exports the pages and sends them with the user's address in a saveFullProject request. The
	/// torriza build also adds the project name and the saved XML. The method clears the project
	/// URIs but does not set them.
	/// </summary>
	public IEnumerator ShareFullProject(string _userMail, string _projectName)
	{
		createdProjectUri = string.Empty;
		createdProjectUri_full = string.Empty;
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт подготовка дизайн-проекта."), false);
		
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Only the torriza build saves the scene first, since only it sends saveXML.
		if (links.settingsManager.isTorrizaVersion)
		{
			// Waited for so that saveXML is filled before the form reads it.
			yield return StartCoroutine(links.saver.Save(false));
		}
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт подготовка дизайн-проекта."), false);
		
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}

		// Here export is awaited, as on the design-project path.
		yield return StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, "123", true));
		
		// Each status text is followed by two end-of-frame waits so the new text is drawn before
		// the next step.
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта.\nЭто может занять до 5 минут."), false);
		
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта") + ".", false);

		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}

		WWWForm form = new WWWForm();
		form.AddField("reason", "saveFullProject");
		form.AddField("userMail", _userMail);
		if (links.settingsManager.isTorrizaVersion)
		{
			form.AddField("projectName", _projectName);
			form.AddField("saveData", links.saver.saveXML);
		}
		// Every slot is added here, whereas the design-project upload skips null slots.
		for (int i = 0; i < designProjectPages_bytes.Length; i++)
		{
			form.AddBinaryData("image" + (i + 1), designProjectPages_bytes[i], null, "image/jpeg");
		}
		
		// The slots are emptied before the request is awaited.
		for (int i = 0; i < designProjectPages_bytes.Length; i++)
		{
			designProjectPages_bytes[i] = null;
			designProjectPages_bytes[i] = new byte[0];
		}
		
		yield return StartCoroutine(links.requester.SendRequest(form, "saveFullProject"));
		
		links.guiManager.CloseWaitWindow();
	}
	
	/// <summary>
	/// Exports pages for mail and waits for the export, then mails pagesBytes synchronously.
	/// </summary>
	public IEnumerator SendDesignProjectToMail(string _from, List<string> _to, string _subject, string _body)
	{
		// Yields once so that the export starts on the next frame.
		yield return null;
		
		yield return StartCoroutine(links.exporter.LaunchExport(PrintTarget.Mail, "123", true));
		
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта на e-mail"), false);
			
		for (int i = 0; i < 2; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Attaches the mail-export pages and sends them synchronously. The result is left in
		// mailSendDone and mailSendStatus.
		links.social.SendMail_SMTP(_from, _to, _subject, _body, pagesBytes);
		
		for (int i = 0; i < pagesBytes.Length; i++)
		{
			pagesBytes[i] = null;
			pagesBytes[i] = new byte[0];
		}
		
		// The post-info window opens whether or not the send succeeded, so callers read
		// mailSendStatus for the result.
		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseSendDesignProjectPostInfo(true);
	}
}
