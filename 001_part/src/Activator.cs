/*
 * Decides whether the application counts as activated by combining an encrypted marker kept in
 * local storage with a user list and per-user activation files fetched over HTTP. CheckActivation
 * is a coroutine driven by activationStep: FirstCheck reads the stored marker through
 * CheckActivationInPrefs and then confirms the login through CheckActivationInWeb; InputData only
 * checks the entered credentials; SubmitData takes one license, stores the result locally and
 * uploads the new counts. The web check fills allUsers, foundedUser and the webFound flags, and
 * errors pass between coroutines through activationError, so each step reads what the previous one
 * left behind. Local storage goes through ReadFromRegistry and WriteToRegistry, which mirror
 * PlayerPrefs into a registry branch chosen in OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using UnityEngine;

public class Activator : MonoBehaviour 
{
	/// <summary>
	/// Key name for the activation marker, used both in PlayerPrefs and in the registry branch; it
	/// is static, so every instance reads and writes the same entry.
	/// </summary>
	public static string activationPrefsName = "KeyError";

	public Links links;

	public ActivationStatus activationStatus;
	public ActivationError activationError;
	public ActivationStep activationStep;
	/// <summary>
	/// Set from the GUI mode in OnEnable; it selects which per-platform license and activation
	/// counters are read and which marker text is expected or written.
	/// </summary>
	Platform platform;
	public bool isProcess;

	/// <summary>
	/// Credentials used for the web lookup. CheckActivationInPrefs overwrites them with the stored
	/// values, and WriteActivationStatusToPrefs persists them after a successful submit.
	/// </summary>
	public string enteredCompanyName = string.Empty;
	public string enteredCompanyEmail = string.Empty;
	public string enteredCompanyLogin = string.Empty;
	public string enteredCompanyPassword = string.Empty;

	public List<UserForActivation> allUsers = new List<UserForActivation>();
	public UserForActivation foundedUser;

	/// <summary>
	/// Reset at the start of every non-forced check: prefsFound means an accepted marker plus a
	/// stored login, webFound_user means login and password matched the users list,
	/// webFound_activations means a matching record was found in the user's activations file.
	/// </summary>
	public bool prefsFound = false;
	public bool webFound_user = false;
	public bool webFound_activations = false;

	public bool allowPrint = false;
	/// <summary>
	/// The editor flag takes effect only inside the Windows editor, while the full flag takes
	/// effect on every runtime platform.
	/// </summary>
	public bool forceActivated_editor = false;
	public bool forceActivated_full = false;

	string usersListUri = "http://licensing.example/uploads/others/Activator/UsersList";
	string activationScriptUri = "http://licensing.example/uploads/others/Activator/Activator.php";
	/// <summary>
	/// Only Terminal and PC assign a branch; Online and Mobile leave it empty.
	/// </summary>
	string branchName = string.Empty;
	/// <summary>
	/// Appended to usersListUri as is, with no separator added.
	/// </summary>
	public string usersListUriAddString = string.Empty;

	/// <summary>
	/// Maps the GUI mode to a platform; a mode that matches none of the four leaves platform at its
	/// previous value. branchName must be set before UpdateOldRegistryKeys runs, because that
	/// method reads and writes under it.
	/// </summary>
	void OnEnable()
	{
		if (links.guiManager.guiMode == GUIMode.Terminal)
		{
			platform = Platform.Terminal;
		}
		else if (links.guiManager.guiMode == GUIMode.PC)
		{
			platform = Platform.PC;
		}
		else if (links.guiManager.guiMode == GUIMode.Online)
		{
			platform = Platform.Online;
		}
		else if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			platform = Platform.Mobile;
		}

		if (platform == Platform.Terminal)
		{
			branchName = "SOFTWARE\\Prinevel\\Prinevel";
		}
		else if (platform == Platform.PC)
		{
			branchName = "SOFTWARE\\Prinevel\\Prinevel_PC";
		}

		if (links.guiManager.guiMode == GUIMode.Terminal || links.guiManager.guiMode == GUIMode.PC)
		{
			UpdateOldRegistryKeys();
		}
	}

	public void SetActivationStatus(ActivationStatus _activationStatus)
	{
		activationStatus = _activationStatus;
	}

	public void SetActivationStep(ActivationStep _activationStep)
	{
		print("SetActivationStep: " + _activationStep);
		activationStep = _activationStep;
	}

	public void SetActivationError(ActivationError _activationError)
	{
		print("SetActivationError: " + _activationError);
		activationError = _activationError;
	}

	/// <summary>
	/// Pass true to start at FirstCheck; with false the run continues from whatever step
	/// SetActivationStep last left. isProcess stays true until the run ends. If the step is None
	/// and false is passed, the run only resets state and ends with status NotActivated.
	/// </summary>
	public IEnumerator CheckActivation(bool _isFirstCheck)
	{
		if (allowPrint)	{ print("CheckActivation: " + _isFirstCheck); }

		// Demo and vkz builds, as well as either force flag, skip storage and network entirely and
		// report Activated at once.
		if (links.general.version_demo ||
			links.general.version_vkz ||
			(forceActivated_editor && Application.platform == RuntimePlatform.WindowsEditor) ||
			forceActivated_full)
		{
			SetActivationStatus(ActivationStatus.Activated);
			
			SetActivationStep(ActivationStep.None);

			SetActivationError(ActivationError.None);

			isProcess = false;
			
			yield break;
		}
			
		// Clears results from earlier runs so stale users or flags cannot decide this one. The
		// status reads NotActivated for as long as the run lasts.
		allUsers = new List<UserForActivation>();

		foundedUser = new UserForActivation();
	
		prefsFound = false;
		webFound_user = false;
		webFound_activations = false;
		
		SetActivationStatus(ActivationStatus.NotActivated);
		SetActivationError(ActivationError.None);

		isProcess = true;
		
		if (_isFirstCheck)
		{
			SetActivationStep(ActivationStep.FirstCheck);
		}
		
		if (activationStep == ActivationStep.FirstCheck)
		{
			yield return StartCoroutine(CheckActivationInPrefs());
			
			// The server is queried only when a valid marker was stored; without one the check
			// fails below without any network traffic.
			if (prefsFound)
			{
				yield return StartCoroutine(CheckActivationInWeb());
			}
		
			// A server error still counts as success when a marker exists. For example: the marker
			// is found, the users-list download fails, activationError becomes ServerError and
			// webFound_user stays false; the condition still holds, webFound_activations is false,
			// so the status becomes Activated.
			if (prefsFound && 
			    (webFound_user ||
			 	(activationError == ActivationError.ServerError)))
			{
				// Activation is revoked only when the user's activations file was found and
				// matched and its count for this platform is zero; a missing or unmatched file
				// leaves the app activated.
				if (webFound_activations && foundedUser.GetActivationsCount(platform) == 0)
				{
					SetActivationError(ActivationError.ActivationNotFound);
				}
				else
				{
					SetActivationStatus(ActivationStatus.Activated);
				}
			}
			else
			{
				SetActivationError(ActivationError.ActivationNotFound);
			}

			// WriteActivationStatusToPrefs writes only during SubmitData, so at this step it
			// leaves storage untouched.
			WriteActivationStatusToPrefs();
			
			if (activationStatus == ActivationStatus.Activated)
			{
				SetActivationStep(ActivationStep.None);
				
				SetActivationError(ActivationError.None);
			}
			else
			{
				// On failure the step stays at FirstCheck, and the status window shows the error.
				links.guiManager.OpenCloseActivationWindow(false);
				links.guiManager.OpenCloseActivationStatusWindow(true);
			}
		}
		else if (activationStep == ActivationStep.InputData)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт проверка пользователя"));

			yield return StartCoroutine(CheckActivationInWeb());

			// UserNotFound is set only when nothing else was reported, so ServerError or ListError
			// from the web check survive and reach the status window.
			if (!webFound_user)
			{
				if (activationError == ActivationError.None)
				{
					SetActivationError(ActivationError.UserNotFound);
				}
			}
			
			// These errors let the flow continue to the submit form. Any other error, such as
			// ServerError, ListError or UserNotFound, shows the status window instead.
			if (activationError == ActivationError.None ||
				activationError == ActivationError.NoAvailableLicenses ||
				activationError == ActivationError.ActivationNotFound)
			{
				SetActivationError(ActivationError.None);

				SetActivationStep(ActivationStep.SubmitData);

				links.guiManager.CloseWaitWindow();
				
				links.guiManager.OpenCloseActivationWindow(true);
				links.guiManager.OpenCloseActivationStatusWindow(false);
			}
			else
			{
				links.guiManager.CloseWaitWindow();

				links.guiManager.OpenCloseActivationWindow(false);
				links.guiManager.OpenCloseActivationStatusWindow(true);
			}
		}
		else if (activationStep == ActivationStep.SubmitData)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт активация СанВиза"));
			
			yield return StartCoroutine(CheckActivationInWeb());
			
			if (webFound_user)
			{
				// A license is taken by raising the platform's activation count by one before the
				// upload; for example, activations_pc goes from 2 to 3.
				if (foundedUser.GetAvailableLicensesCount(platform) > 0)
				{	
					foundedUser.SetActivationsCount(platform, foundedUser.GetActivationsCount(platform) + 1);

					SetActivationStatus(ActivationStatus.Activated);
				} 
				else
				{
					SetActivationError(ActivationError.NoAvailableLicenses);
				}
			} 
			else
			{
				// This overwrites any earlier error from the web check, such as ServerError, with
				// UserNotFound.
				SetActivationError(ActivationError.UserNotFound);
			}

			// The local marker and credentials are written before the upload. Upload failures are
			// only printed, so the device stays activated locally even if the server never records
			// the new count.
			WriteActivationStatusToPrefs();
			
			if (activationStatus == ActivationStatus.Activated)
			{
				yield return StartCoroutine(WriteActivationStatusToWeb());
			}

			// The step returns to None whatever the outcome, so the next run needs either a new
			// step or true for _isFirstCheck.
			SetActivationStep(ActivationStep.None);

			links.guiManager.CloseWaitWindow();
			
			links.guiManager.OpenCloseActivationWindow(false);
			links.guiManager.OpenCloseActivationStatusWindow(true);
		}

		isProcess = false;
	}

	/// <summary>
	/// Waits one frame, then loads the stored values. If reading throws, prefsValue stays empty and
	/// prefsFound ends false. Both the legacy plain marker and the current platform marker are
	/// accepted, but only together with a non-empty stored login.
	/// </summary>
	IEnumerator CheckActivationInPrefs()
	{
		if (allowPrint) { print("CheckActivationInPrefs"); }

		yield return null;
		
		string prefsValue = string.Empty;

		try
		{		
			string[] values = ReadFromRegistry();
			prefsValue = values[0];
			// The stored credentials replace the entered ones here, and CheckActivationInWeb then
			// uses them for the lookup.
			enteredCompanyName = values[1];
			enteredCompanyEmail = values[2];
			enteredCompanyLogin = values[3];
			enteredCompanyPassword = values[4];
		} 
		catch (Exception e)
		{	
			print(e.Message);
		}

		if (prefsValue != string.Empty)
		{
			if (allowPrint) { print("Найдена запись в реестре: " + prefsValue); }
		}
		else
		{
			if (allowPrint) { print("Отсутствует запись в реестре"); }
		}
		
		if ((prefsValue == GetActivatedPrefsText_old() ||
		     prefsValue == GetActivatedPrefsText(platform)) &&
		    enteredCompanyLogin != string.Empty)
		{
			if (allowPrint) { print("Найдена подходящая запись в реестре: " + prefsValue); }
			prefsFound = true;
			yield break;
		}
		else
		{
			if (allowPrint) { print("Отсутствует подходящая запись в реестре"); }
			prefsFound = false;
		}
	}

	/// <summary>
	/// Downloads and decrypts the users list, then the per-login activations file. A failed
	/// users-list download sets ServerError and stops. A failed activations download is only
	/// printed, which leaves webFound_user true and webFound_activations false.
	/// </summary>
	IEnumerator CheckActivationInWeb()
	{
		if (allowPrint) { print("CheckActivationInWeb"); }

		string usersListText = string.Empty;
		string activationsListText = string.Empty;
		
		WWW usersListWWW = new WWW(usersListUri + usersListUriAddString);
		yield return usersListWWW;
		if (usersListWWW.error == null ||
			usersListWWW.error == string.Empty) 
		{
			usersListText = usersListWWW.text;
			usersListText = Tools.GetDecryptedString_AES(usersListText, links.parser.errorText);
		} 
		else
		{
			if (allowPrint) { print("Список пользователей не загружен: " + usersListWWW.error); }
			SetActivationError(ActivationError.ServerError);
			yield break;
		}

		allUsers = GetUsersFromUsersList(usersListText);
		foundedUser = GetUserFromUsersList(enteredCompanyLogin, enteredCompanyPassword, allUsers);

		// Stops on any error already present, including ListError set by GetUsersFromUsersList
		// just above and errors left by the caller.
		if (activationError != ActivationError.None)
		{
			yield break;
		}
		
		// GetUserFromUsersList returns a freshly constructed user when nothing matches, so this
		// test relies on that user's companyLogin being empty.
		if (foundedUser.companyLogin == string.Empty) 
		{			
			SetActivationError(ActivationError.UserNotFound);
			yield break;
		} 
		
		webFound_user = true;

		// The file name is the entered login itself; WriteActivationStatusToWeb uploads to the
		// same relative path.
		string activationsListUri = "http://licensing.example/uploads/others/Activator/UsersActivations/" + enteredCompanyLogin;
		
		if (allowPrint) { print("activationsListUri: " + activationsListUri); }

		WWW activationsListWWW = new WWW(activationsListUri);
		yield return activationsListWWW;
		if (activationsListWWW.error == null ||
			activationsListWWW.error == string.Empty) 
		{
			activationsListText = activationsListWWW.text;
			activationsListText = Tools.GetDecryptedString_AES(activationsListText, links.parser.errorText);
		} 
		else
		{
			print("Список активаций не загружен: " + activationsListWWW.error);
			yield break;
		}

		GetCountActivationsForUser(ref foundedUser, activationsListText);
	}

	/// <summary>
	/// Parses the decrypted XML into users, one per user element. Empty input or a document without
	/// user elements sets ListError; a missing companyLogin or companyPassword element becomes an
	/// empty string.
	/// </summary>
	List<UserForActivation> GetUsersFromUsersList(string _usersListText)
	{
		List<UserForActivation> list = new List<UserForActivation>();
		
		if (_usersListText == null || _usersListText.Length == 0) 
		{
			SetActivationError(ActivationError.ListError);
			return list;
		}
		
		try 
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Setting XmlResolver to null stops the document from resolving external resources
			// while it loads.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(_usersListText);   
			
			XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("user");
			if (xmlNodes.Count > 0)
			{
				string companyLogin = string.Empty;
				string companyPassword = string.Empty;
				
				foreach (XmlElement xmlElement in xmlNodes) 
				{
					companyLogin = xmlElement.GetElementsByTagName("companyLogin").Count > 0 ? xmlElement.GetElementsByTagName("companyLogin")[0].InnerText : string.Empty;
					companyPassword = xmlElement.GetElementsByTagName("companyPassword").Count > 0 ? xmlElement.GetElementsByTagName("companyPassword")[0].InnerText : string.Empty;
					
					UserForActivation user = new UserForActivation(companyLogin, companyPassword);
					
					user.licensesCount_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "licensesCount_terminal"));
					user.licensesCount_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "licensesCount_pc"));
					user.licensesCount_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "licensesCount_online"));
					user.licensesCount_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "licensesCount_mobile"));
					
					list.Add(user);
				}
			}
			else
			{
				SetActivationError(ActivationError.ListError);

				print("list.Count == 0");
			}
		} 
		catch (SerializationException  e) 
		{
			SetActivationError(ActivationError.ListError);

			print("Failed to deserialize. Reason: " + e.Message);
			
			throw;
		}
		
		return list;
	}

	/// <summary>
	/// Returns the first user whose login and password both match exactly; later duplicates are
	/// ignored.
	/// </summary>
	UserForActivation GetUserFromUsersList(string _login, string _password, List<UserForActivation> _users)
	{
		UserForActivation user = new UserForActivation();
		
		foreach (UserForActivation u in _users)
		{
			if (u.companyLogin == _login && u.companyPassword == _password)
			{
				user = u;
				if (allowPrint) { print("Найдена запись в веб-списке: " + u.companyLogin); }
				break;
			}
		}

		if (user == null)
		{
			print("Отсутствует запись в веб-списке");
		}
		
		return user;
	}
	
	/// <summary>
	/// Empty text returns silently without setting an error. In each record the counts are assigned
	/// to _user before the match test, so after the loop _user holds the matching record's counts,
	/// or the last record's when none matched; webFound_activations tells the two cases apart.
	/// </summary>
	void GetCountActivationsForUser(ref UserForActivation _user, string _activationsListText)
	{
		if (_activationsListText == null || _activationsListText.Length == 0) 
		{
			return;
		}

		try 
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(_activationsListText);   
			
			XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("UserForActivation");
			if (xmlNodes.Count > 0)
			{
				string _companyLogin = string.Empty;
				string _companyPassword = string.Empty;
				bool exist = false;

				foreach (XmlElement xmlElement in xmlNodes) 
				{
					_companyLogin = Tools.GetElementTextFromXMLElement(xmlElement, "companyLogin");
					_companyPassword = Tools.GetElementTextFromXMLElement(xmlElement, "companyPassword");

					_user.activations_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "activations_terminal"));
					_user.activations_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "activations_pc"));
					_user.activations_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "activations_online"));
					_user.activations_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "activations_mobile"));
					
					_user.cancels_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "cancels_terminal"));
					_user.cancels_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "cancels_pc"));
					_user.cancels_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "cancels_online"));
					_user.cancels_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(xmlElement, "cancels_mobile"));
					
					// A record matches only when its stored login and password are non-empty and
					// equal to the entered ones; matching stops at the first such record.
					if (_companyLogin != string.Empty &&
						_companyPassword != string.Empty &&
					    _companyLogin == enteredCompanyLogin && 
					    _companyPassword == enteredCompanyPassword)
					{
						exist = true;
						webFound_activations = true;
						print("Найдена запись в списках активаций: " + _companyLogin);
						break;
					}
				}
				
				if (!exist)
				{
					print("Отсутствует запись в списках активаций");
				}
			}
			else
			{
				SetActivationError(ActivationError.ListError);

				print("Список активаций list.Count == 0");
			}

		} 
		catch (SerializationException  e) 
		{
			SetActivationError(ActivationError.ListError);

			print("Failed to deserialize. Reason: " + e.Message);
			
			throw;
		}
	}
	
	/// <summary>
	/// Legacy marker without a platform suffix; CheckActivationInPrefs still accepts it.
	/// </summary>
	public string GetActivatedPrefsText_old()
	{
		return "activated";
	}
	
	/// <summary>
	/// Returns the platform-specific marker and falls back to the legacy text for any platform not
	/// listed.
	/// </summary>
	public string GetActivatedPrefsText(Platform _platform)
	{
		string text = GetActivatedPrefsText_old();

		if (_platform == Platform.Terminal)
		{
			text = "activated: terminal";
		}

		if (_platform == Platform.PC)
		{
			text = "activated: pc";
		}

		if (_platform == Platform.Online)
		{
			text = "activated: online";
		}

		if (_platform == Platform.Mobile)
		{
			text = "activated: mobile";
		}
		
		return text;
	}

	/// <summary>
	/// Writes only after a successful SubmitData, so the stored marker is always the current
	/// platform's text. Storage errors are printed and then swallowed.
	/// </summary>
	void WriteActivationStatusToPrefs()
	{
		if (allowPrint) { print("WriteActivationStatusToPrefs: " + activationStatus); }
		
		try 
		{
			if ((activationStep == ActivationStep.SubmitData) && (activationStatus == ActivationStatus.Activated))
			{
				if (allowPrint) { print("Записываем в реестр введенные данные"); }
				WriteToRegistry(activationStatus == ActivationStatus.Activated ? GetActivatedPrefsText(platform) : string.Empty, 
				                enteredCompanyName,
				                enteredCompanyEmail,
				                enteredCompanyLogin,
				                enteredCompanyPassword);
			}
		} 
		catch (Exception e)
		{	
			print(e.Message); 
		}
	}

	/// <summary>
	/// Serializes foundedUser to indented XML in the system default encoding, encrypts it and posts
	/// it to the activation script under UsersActivations/&lt;login&gt;, the same file
	/// CheckActivationInWeb downloads. A reply starting with "Write Done" is only logged, and
	/// failures are only printed.
	/// </summary>
	IEnumerator WriteActivationStatusToWeb()
	{
		if (allowPrint) { print("WriteActivationStatusToWeb"); }

		yield return null;

		string textForWrite = string.Empty;
		
		MemoryStream ms = new MemoryStream();
		XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Default);

		xtw.Formatting = Formatting.Indented;
		xtw.Indentation = 2;
		
		try 
		{
			XmlSerializer xsr = new XmlSerializer(typeof(UserForActivation));	
			xsr.Serialize(xtw, foundedUser); 
			
			print("Serialize Done");	
		} 
		catch (SerializationException e) 
		{
			print("Failed to serialize. Reason: " + e.Message);
			throw;
		}
		
		ms = (MemoryStream)xtw.BaseStream;
		textForWrite = System.Text.Encoding.Default.GetString(ms.ToArray());
		
		textForWrite = Tools.GetEncryptedString_AES(textForWrite, links.parser.errorText);
		
		ms.Close();
		xtw.Close();
		
		// Uses the login from the matched user record, not the entered field, although the two are
		// equal after a match.
		string fileUri = "UsersActivations/" + foundedUser.companyLogin;

		WWWForm form = new WWWForm();
		form.AddField("reason", "writeTextToFile");
		form.AddField("filename", fileUri);
		form.AddField("text", textForWrite);
		
		WWW wwwSetActivationStatusToWeb = new WWW(activationScriptUri, form);
		yield return wwwSetActivationStatusToWeb;
		
		if (wwwSetActivationStatusToWeb.error == null || wwwSetActivationStatusToWeb.error == string.Empty) 
		{
			if (wwwSetActivationStatusToWeb.text.StartsWith("Write Done")) {
				print("SetActivationStatusToWeb Done");
			};
		} 
		else
		{
			print("SetActivationStatusToWeb Error: " + wwwSetActivationStatusToWeb.error);
			
			yield break;
		}
	}
	
	/// <summary>
	/// Reads the merged values and writes them straight back to both stores, so entries found only
	/// in the registry are copied into PlayerPrefs, and values are re-encrypted in both stores.
	/// </summary>
	void UpdateOldRegistryKeys()
	{
		if (allowPrint) { print("UpdateOldRegistryKeys"); }

		try 
		{		
			string[] values = ReadFromRegistry();

			string _prefsValue = values[0];
			string _enteredCompanyName = values[1];
			string _enteredCompanyEmail = values[2];
			string _enteredCompanyLogin = values[3];
			string _enteredCompanyPassword = values[4];

			WriteToRegistry(_prefsValue, _enteredCompanyName, _enteredCompanyEmail, _enteredCompanyLogin, _enteredCompanyPassword);
		} 
		catch (Exception e)
		{	
			print("UpdateOldRegistryKeys Error: " + e.Message);
		}
	}

	/// <summary>
	/// Returns five strings in this fixed order: marker, name, email, login, password; callers
	/// index them by position. PlayerPrefs is read first, and only empty slots fall back to the
	/// registry under branchName.
	/// </summary>
	string[] ReadFromRegistry()
	{
		string[] values = new string[5];
		
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = string.Empty;
		}

		values[0] = Tools.GetDecryptedString_AES(PlayerPrefs.GetString(activationPrefsName, string.Empty), links.parser.errorText);
		values[1] = Tools.GetDecryptedString_AES(PlayerPrefs.GetString("enteredCompanyName", string.Empty), links.parser.errorText);
		values[2] = Tools.GetDecryptedString_AES(PlayerPrefs.GetString("enteredCompanyEmail", string.Empty), links.parser.errorText);
		values[3] = Tools.GetDecryptedString_AES(PlayerPrefs.GetString("enteredCompanyLogin", string.Empty), links.parser.errorText);
		values[4] = Tools.GetDecryptedString_AES(PlayerPrefs.GetString("enteredCompanyPassword", string.Empty), links.parser.errorText);
		
		// Registry access can throw, for example on non-Windows platforms or without rights to the
		// local machine hive; the values already read from PlayerPrefs are still returned.
		try 
		{		
			if (values[0] == string.Empty)
			{
				// CreateSubKey opens the branch, creating it if it does not exist, and a missing
				// value defaults to an empty string before decryption.
				values[0] = Tools.GetDecryptedString_AES((string)Registry.LocalMachine.CreateSubKey(branchName).GetValue(activationPrefsName, string.Empty), links.parser.errorText);
			}
			
			if (values[1] == string.Empty)
			{
				values[1] = Tools.GetDecryptedString_AES((string)Registry.LocalMachine.CreateSubKey(branchName).GetValue("enteredCompanyName", string.Empty), links.parser.errorText);
			}			
			
			if (values[2] == string.Empty)
			{
				values[2] = Tools.GetDecryptedString_AES((string)Registry.LocalMachine.CreateSubKey(branchName).GetValue("enteredCompanyEmail", string.Empty), links.parser.errorText);
			}
			
			if (values[3] == string.Empty)
			{
				values[3] = Tools.GetDecryptedString_AES((string)Registry.LocalMachine.CreateSubKey(branchName).GetValue("enteredCompanyLogin", string.Empty), links.parser.errorText);
			}			
			
			if (values[4] == string.Empty)
			{
				values[4] = Tools.GetDecryptedString_AES((string)Registry.LocalMachine.CreateSubKey(branchName).GetValue("enteredCompanyPassword", string.Empty), links.parser.errorText);
			}
		} 
		catch (Exception e)
		{	
			if (allowPrint) { print(e.Message); }
		}
		
		return values;
	}
		
	/// <summary>
	/// PlayerPrefs is written first and unconditionally. Registry failures are caught afterwards
	/// and do not undo the PlayerPrefs writes, so the two stores can differ.
	/// </summary>
	void WriteToRegistry(string _activated,
	                     string _enteredCompanyName,
	                     string _enteredCompanyEmail,
	                     string _enteredCompanyLogin,
	                     string _enteredCompanyPassword)
	{
		// Every value passes through the same Tools.GetEncryptedString_AES call with the same
		// second argument that ReadFromRegistry uses for decryption, so both must stay in step.
		PlayerPrefs.SetString(activationPrefsName, Tools.GetEncryptedString_AES(_activated, links.parser.errorText));
		PlayerPrefs.SetString("enteredCompanyName", Tools.GetEncryptedString_AES(_enteredCompanyName, links.parser.errorText));
		PlayerPrefs.SetString("enteredCompanyEmail", Tools.GetEncryptedString_AES(_enteredCompanyEmail, links.parser.errorText));
		PlayerPrefs.SetString("enteredCompanyLogin", Tools.GetEncryptedString_AES(_enteredCompanyLogin, links.parser.errorText));
		PlayerPrefs.SetString("enteredCompanyPassword", Tools.GetEncryptedString_AES(_enteredCompanyPassword, links.parser.errorText));
		
		try 
		{
			Registry.LocalMachine.CreateSubKey(branchName).SetValue(activationPrefsName, Tools.GetEncryptedString_AES(_activated, links.parser.errorText));
			Registry.LocalMachine.CreateSubKey(branchName).SetValue("enteredCompanyName", Tools.GetEncryptedString_AES(_enteredCompanyName, links.parser.errorText));
			Registry.LocalMachine.CreateSubKey(branchName).SetValue("enteredCompanyEmail", Tools.GetEncryptedString_AES(_enteredCompanyEmail, links.parser.errorText));
			Registry.LocalMachine.CreateSubKey(branchName).SetValue("enteredCompanyLogin", Tools.GetEncryptedString_AES(_enteredCompanyLogin, links.parser.errorText));
			Registry.LocalMachine.CreateSubKey(branchName).SetValue("enteredCompanyPassword", Tools.GetEncryptedString_AES(_enteredCompanyPassword, links.parser.errorText));
		} 
		catch (Exception e)
		{	
			if (allowPrint) { print(e.Message); }
		}
	}
}
