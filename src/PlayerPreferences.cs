/*
 * Persists player progress, helper counts, per-level top scores and settings in Unity PlayerPrefs,
 * writing through two helpers that save after every set. Each getter supplies a default when its
 * key is absent, so counts start at 10 undos, 5 colour changes and 5 shuffles. Add and Remove
 * methods read the current value and write it back adjusted, with no floor or cap. The last gift
 * time is stored as a tick string and compared with the current UTC time.
 */
using System;
using UnityEngine;

public class PlayerPreferences
{
	private const int DEFAULT_UNDOS = 10;
	private const int DEFAULT_CHANGE_COLOUR = 5;
	private const int DEFAULT_SHUFFLE = 5; 
	
	private const string PLAYER_LIVES = "PLAYER_LIVES_LEFT";
	private const string PLAYER_UNDO = "PLAYER_UNDOS";
	private const string PLAYER_CHANGE_COLOUR = "PLAYER_CHANGE_COLOUR";
	private const string PLAYER_SHUFFLE = "PLAYER_SHUFFLE";
	private const string TIME_LAST_SENT_GIFT = "TIME_LAST_SENT_GIFT";
	
	private const string LEVEL_SCORE_FORMAT = "difficulty{0}level{1}";
	private const string SOUNDS_ON = "SOUNDS_ON";
	private const string HAS_SEEN_HELP = "HAS_SEEN_HELP";

	public PlayerPreferences ()
	{
	}

	public void UpdateLevelProgress(int difficutly, int level)
	{ 
		// Writes the level only if it is not below the stored highest for that difficulty, so
		// replaying an easier level never lowers progress.
		if (level >= GetHighestLevelBeaten(difficutly))
		{
			UpdateIntValue(GetPlayerPreferencesNameDifficulty(difficutly), level);
		}
	}
	
	public int GetUnlockedLevelNumber(int difficulty)
	{
		// With nothing stored the highest beaten is 0, so level 1 is unlocked; after beating level
		// 3 this returns 4.
		return GetHighestLevelBeaten(difficulty) + 1;	
	}

	private string GetPlayerPreferencesNameDifficulty(int difficutly)
	{
		return "Diff_" + difficutly; 
	}

	private int GetHighestLevelBeaten(int currentDifficulty)
	{
	 	return PlayerPrefs.GetInt(GetPlayerPreferencesNameDifficulty(currentDifficulty), 0);
	}
	
	private void UpdateIntValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);	
		// Saving on every write flushes each change to storage before the method returns.
		PlayerPrefs.Save();
	}

	private void UpdateStringValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);	
		PlayerPrefs.Save();
	}
	
	public int GetUndosLeft()
	{
		return PlayerPrefs.GetInt(PLAYER_UNDO, DEFAULT_UNDOS);
	}
	
	public void RemoveAnUndo()
	{ 
		var undos = GetUndosLeft();
		// No lower bound: with 0 left this stores -1.
		UpdateIntValue(PLAYER_UNDO, undos - 1);
	}
	
	public void AddUndo(int numToAdd)
	{ 
		var undos = GetUndosLeft();
		UpdateIntValue(PLAYER_UNDO, undos + numToAdd);	
	}  
	
	public int GetChangeColourLeft()
	{
		return PlayerPrefs.GetInt(PLAYER_CHANGE_COLOUR, DEFAULT_CHANGE_COLOUR);
	}
	
	public void RemoveChangeColour()
	{ 
		var chngCol = GetChangeColourLeft();
		UpdateIntValue(PLAYER_CHANGE_COLOUR, chngCol - 1);
	}
	
	public void AddChangeColour(int numToAdd)
	{ 
		var chngCol = GetChangeColourLeft();
		UpdateIntValue(PLAYER_CHANGE_COLOUR, chngCol + numToAdd);	
	}
	
	public int GetShuffleLeft()
	{
		return PlayerPrefs.GetInt(PLAYER_SHUFFLE, DEFAULT_SHUFFLE);
	}
	
	public void RemoveAShuffle()
	{ 
		var shuffle = GetShuffleLeft();
		UpdateIntValue(PLAYER_SHUFFLE, shuffle - 1);
	}
	
	public void AddShuffle(int numToAdd)
	{ 
		var shuffle = GetShuffleLeft();
		UpdateIntValue(PLAYER_SHUFFLE, shuffle + numToAdd);	
	}
	
	public void UpdateTimeLastGiftsSent()
	{
		UpdateStringValue(TIME_LAST_SENT_GIFT, DateTime.UtcNow.Ticks.ToString());		
	}
	
	public bool CanSendGifts()
	{
		// With no timestamp stored, ticks 0 is the year 0001, so the difference is huge and gifts
		// are allowed.
		var timeSinceLastTime = DateTime.UtcNow - new DateTime(GetTimeLastSentGift());
		return timeSinceLastTime.TotalHours >= 1;
	}
	
	private long GetTimeLastSentGift()
	{
		var timeStamp = PlayerPrefs.GetString(TIME_LAST_SENT_GIFT, string.Empty);
		
		if (string.IsNullOrEmpty(timeStamp))
		{
			return 0;	
		}
		
		return long.Parse(timeStamp);
	}
	
	public int GetTopScoreForLevel(int difficutly, int level)
	{
		return PlayerPrefs.GetInt(GetScoreForALevelKey(difficutly, level), 0);			
	}
	
	private static string GetScoreForALevelKey(int difficutly, int level)
	{
		return string.Format(LEVEL_SCORE_FORMAT, difficutly, level);
	}
	
	public void UpdateTopScore(int score, int difficutly, int level)
	{
		var previousTopScore = GetTopScoreForLevel(difficutly, level);
		// Only a strictly higher score replaces the stored one; a tie keeps the old value.
		if (score > previousTopScore)
		{
			UpdateIntValue(GetScoreForALevelKey(difficutly, level), score);
		}
	}
	
	public bool IsSoundOn()
	{
		// Stored as an int where any nonzero value means on; absent defaults to 1, so sound starts
		// on.
		return Convert.ToBoolean(PlayerPrefs.GetInt(SOUNDS_ON, 1));
	}
	
	internal void SetSoundOn(bool b)
	{
		UpdateIntValue(SOUNDS_ON, Convert.ToInt32(b));
	}
	
	public bool HasSeenHelp()
	{
		// Stored as the string form of a bool and parsed back; absent means false.
		return Convert.ToBoolean(PlayerPrefs.GetString(HAS_SEEN_HELP, "false"));
	}
	
	internal void SetHasSeenHelp(bool b)
	{
		UpdateStringValue(HAS_SEEN_HELP, Convert.ToString(b));
	}
}
