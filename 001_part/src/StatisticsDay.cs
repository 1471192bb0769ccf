/// <summary>
/// The usage statistics of one day (XmlSerializer shape); the date is "dd-MM-yyyy".
/// </summary>
public class StatisticsDay
{
	public string date = string.Empty;
	public float workTime;
	public float activityTime;
	public float activityPercent;
	public int countDesignProjects;
	public string bestCollection_designProjects = string.Empty;
	public string bestCollection_countViews = string.Empty;
}
