using System.Collections.Generic;

/// <summary>
/// The usage statistics file (XmlSerializer shape): totals, one entry a day and one a collection.
/// </summary>
public class Statistics
{
	public string statisticsVersion = string.Empty;
	public float workTime;
	public float activityTime;
	public float activityPercent;
	public int countDesignProjects;
	public string bestCollection_designProjects = string.Empty;
	public string bestCollection_countViews = string.Empty;
	public List<StatisticsDay> days;
	public List<StatisticsCollection> collections;

	public Statistics ()
	{
		days = new List<StatisticsDay> ();
		collections = new List<StatisticsCollection> ();
	}
}
