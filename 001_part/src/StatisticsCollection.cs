/// <summary>
/// The counters of one collection in the usage statistics (XmlSerializer shape).
/// </summary>
public class StatisticsCollection
{
	public string brandName = string.Empty;
	public string collectionName = string.Empty;
	public int countDesignProjects;
	public int countDesignProjects_currentDay;
	public int countViews;
	public int countViews_currentDay;
}
