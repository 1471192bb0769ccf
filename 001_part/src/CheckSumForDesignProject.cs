/// <summary>
/// An uploaded design project remembered by the checksum of its budget, so the same project is not
/// uploaded twice.
/// </summary>
public class CheckSumForDesignProject
{
	public string checkSum = string.Empty;
	public string createdProjectIndex = string.Empty;
	public string createdProjectUri = string.Empty;
	public string createdProjectUri_full = string.Empty;
	public string firstPageThumbUri = string.Empty;
	public string firstPageThumbUri_full = string.Empty;

	public CheckSumForDesignProject (string _checkSum, string _createdProjectIndex, string _createdProjectUri, string _createdProjectUri_full, string _firstPageThumbUri, string _firstPageThumbUri_full)
	{
		checkSum = _checkSum;
		createdProjectIndex = _createdProjectIndex;
		createdProjectUri = _createdProjectUri;
		createdProjectUri_full = _createdProjectUri_full;
		firstPageThumbUri = _firstPageThumbUri;
		firstPageThumbUri_full = _firstPageThumbUri_full;
	}
}
