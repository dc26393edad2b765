/*
 * Keeps scores that could not be posted to the Garlezo server in PlayerPrefs and posts them again
 * later. StoreScore appends one record to a single string under GarlezoManager's LateScoreKeyName.
 * SendLateScores reads and deletes that string, rebuilds each LateScore and spawns one
 * UpdateScoreGarlezoRequest per record; each request's url carries the score and a hash from
 * GarlezoManager.getMd5Hash. A second instance destroys its own object, so manager stays the first
 * one.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ManageLateScores : MonoBehaviour
{
	public static ManageLateScores manager;
	
	public class LateScore
	{
		public int score;
		public int elapsedTime;
		public DateTime date;
		public string mode;
		public string difficulty;
		
		public LateScore(int score, int elapsedTime, DateTime date, string mode, string difficulty)
		{
			this.score = score;
			this.elapsedTime = elapsedTime;
			this.date = date;
			this.mode = mode;
			this.difficulty = difficulty;
		}
	}
	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Late scores are kept in one PlayerPrefs string: ";score|elapsedTime|dateTicks|mode|difficulty" for each score.
	public void StoreScore(LateScore lateScore)
	{
		string key = GarlezoManager.manager.LateScoreKeyName;
		// Ticks keep the exact date; the string only grows until SendLateScores deletes it.
		PlayerPrefs.SetString(key, PlayerPrefs.GetString(key) + ";" + lateScore.score + "|" + lateScore.elapsedTime + "|" + lateScore.date.Ticks + "|" + lateScore.mode + "|" + lateScore.difficulty);
	}
	
	string StringParametersLateScoreRequest(LateScore lateScore)
	{
		// The same invariant-culture 14-digit string goes into both the url and the hashed text,
		// so the two match.
		string date = lateScore.date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		
		return
			string.Format(GarlezoManager.manager.formatStringParametersLateScoreRequest,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              LANG.manager.lang,
			              AppSettings.manager.UDID,
			              lateScore.mode,
			              lateScore.difficulty,
			              lateScore.score,
			              lateScore.elapsedTime,
			              date,
			              GarlezoManager.manager.getMd5Hash(GarlezoManager.manager.hmacMd5Key, AppSettings.manager.UDID+"_"+lateScore.mode+"_"+lateScore.difficulty+"_"+lateScore.score+"_"+lateScore.elapsedTime+"_"+date)
			              );
	}
	
	// Each stored score is posted again; a score the server does not take comes back through StoreLateScoreGarlezo.
	public void SendLateScores()
	{
		string key = GarlezoManager.manager.LateScoreKeyName;
		// RemoveEmptyEntries drops the empty piece before the leading ';'.
		string[] storedScores = PlayerPrefs.GetString(key).Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
		// The key is cleared before sending, so afterwards it holds only scores stored again after
		// this call.
		PlayerPrefs.DeleteKey(key);
		
		foreach (string storedScore in storedScores)
		{
			string[] values = storedScore.Split('|');
			LateScore lateScore = new LateScore(int.Parse(values[0]), int.Parse(values[1]), new DateTime(long.Parse(values[2]), DateTimeKind.Utc), values[3], values[4]);
			
			GameObject thisScoreRequest = Instantiate(GarlezoManager.manager.updateScoreGarlezoRequest) as GameObject;
			// Parented under GarlezoManager so that the request's SendMessageUpwards reaches it.
			thisScoreRequest.transform.parent = GarlezoManager.manager.transform;
			UpdateScoreGarlezoRequest thisRequestComponent = thisScoreRequest.GetComponent(typeof(UpdateScoreGarlezoRequest)) as UpdateScoreGarlezoRequest;
			thisRequestComponent.url = GarlezoManager.manager.urlGarlezoDefaultScoreRequest + StringParametersLateScoreRequest(lateScore);
			// Kept on the request so it can hand the score back if the post fails.
			thisRequestComponent.lateScore = lateScore;
		}
	}
}
