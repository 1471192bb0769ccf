/// <summary>
/// A company account of the licence list (XmlSerializer shape): its licences, activations and
/// cancelled activations per platform. The login starts empty, which the check reads as "not found".
/// </summary>
public class UserForActivation
{
	public string companyLogin = string.Empty;
	public string companyPassword = string.Empty;

	public int licensesCount_terminal;
	public int licensesCount_pc;
	public int licensesCount_online;
	public int licensesCount_mobile;

	public int activations_terminal;
	public int activations_pc;
	public int activations_online;
	public int activations_mobile;

	public int cancels_terminal;
	public int cancels_pc;
	public int cancels_online;
	public int cancels_mobile;

	public UserForActivation ()
	{
	}

	public UserForActivation (string _companyLogin, string _companyPassword)
	{
		companyLogin = _companyLogin;
		companyPassword = _companyPassword;
	}

	public int GetLicensesCount (Platform _platform)
	{
		switch (_platform)
		{
		case Platform.Terminal: return licensesCount_terminal;
		case Platform.PC: return licensesCount_pc;
		case Platform.Online: return licensesCount_online;
		case Platform.Mobile: return licensesCount_mobile;
		}
		return 0;
	}

	public int GetActivationsCount (Platform _platform)
	{
		switch (_platform)
		{
		case Platform.Terminal: return activations_terminal;
		case Platform.PC: return activations_pc;
		case Platform.Online: return activations_online;
		case Platform.Mobile: return activations_mobile;
		}
		return 0;
	}

	public void SetActivationsCount (Platform _platform, int _count)
	{
		switch (_platform)
		{
		case Platform.Terminal: activations_terminal = _count; break;
		case Platform.PC: activations_pc = _count; break;
		case Platform.Online: activations_online = _count; break;
		case Platform.Mobile: activations_mobile = _count; break;
		}
	}

	public int GetCancelsCount (Platform _platform)
	{
		switch (_platform)
		{
		case Platform.Terminal: return cancels_terminal;
		case Platform.PC: return cancels_pc;
		case Platform.Online: return cancels_online;
		case Platform.Mobile: return cancels_mobile;
		}
		return 0;
	}

	/// <summary>
	/// Licences not taken: each activation takes one, each cancelled activation gives it back.
	/// </summary>
	public int GetAvailableLicensesCount (Platform _platform)
	{
		return GetLicensesCount (_platform) - GetActivationsCount (_platform) + GetCancelsCount (_platform);
	}
}
