/*
 * Holds one achievement's definition and progress for XML serialization; SetValues copies only
 * completed, percentCompleted and lastReportedDate from another instance, keeping id, hidden,
 * points and useProgressBar.
 */
using System;
using System.Xml.Serialization;

public class WELVEREX_Achievement
{
	[XmlAttribute("id")]
	public string id;
	public bool hidden = false;
	public bool completed = false;
	public int points = 0;
	public double percentCompleted = 0.0;
	public DateTime lastReportedDate;

	public bool useProgressBar;
	
	public void SetValues(WELVEREX_Achievement other)
	{
		completed = other.completed;
		percentCompleted = other.percentCompleted;
		lastReportedDate = other.lastReportedDate;
	}
}
