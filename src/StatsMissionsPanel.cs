using UnityEngine;

public class StatsMissionsPanel : MonoBehaviour {

	public UIScrollList listMissions;
	public GameObject missionsListItemPrefab;

	// Rebuilds the missions list, in AchievementManager's display order, before the panel comes in.
	public void ResetStats()
	{
		listMissions.ClearList(true);
		foreach (AchievementManager.Achievement a in AchievementManager.manager.listAchievementDisplay)
		{
			listMissions.CreateItem(missionsListItemPrefab, a.displayName + "\n" + a.displayDescr + "\n" + (a.isOver ? LANG.manager.TEXT("ACCOMPLISHED") : a.progressString));
		}
	}
}
