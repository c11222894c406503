using UnityEngine;

/// <summary>
/// The daily login panel: children "Day1" to "Day7", each with a "Check" mark shown for the days of
/// the streak so far.
/// </summary>
public class PanelDaily : MonoBehaviour
{
	public void checkDailyPanel()
	{
		for (int day = 1; day <= 7; day++)
		{
			NGUITools.SetActive(transform.FindChild("Day" + day + "/Check").gameObject, day <= DataManager.Instance.launchedDays);
		}
	}
}
