/*
 * Holds the championship's entries, each with its rewards, and the rivals, with the progress saved
 * under STORY_PROGRESS_KEY. Awake stores itself in instance and turns the saved progress into
 * actualStory, so storyList must be filled before Awake runs. ItIsOver compares the same saved
 * count with the list size. With two entries, a saved progress of 5 gives actualStory 1 and
 * ItIsOver true. ResetStory sets both back to 0, and SelectRandomRival picks an index below
 * rivalList.Count.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryManager : MonoBehaviour
{
	[System.Serializable]
	public class Reward
	{
		public int currency;
		public string carUnlock;
		public string trackUnlock;
	}
	[System.Serializable]
	public class Story
	{
		public string name;
		public string descriptionTrackText;
		public Sprite imageLevel;
		public int selectedTrack;
		public RaceManager.RaceType raceType;
		public List<Reward> rewards = new List<Reward>();
	}
	[System.Serializable]
	public class Rival
	{
		public string openingRivalText;
		public Sprite imageRival;
	}

	// The championship's progress, the count of story races won. The race scene raises it.
	public const string STORY_PROGRESS_KEY = "StoryProgress";

	public static StoryManager instance;

	public bool storyEnabled;
	public List<Story> storyList = new List<Story>();
	public List<Rival> rivalList = new List<Rival>();
	public int actualStory;
	public int actualRival;

	void Awake()
	{
		instance = this;
		// Once every race is won the last entry stays shown.
		actualStory = Mathf.Clamp (PlayerPrefs.GetInt (STORY_PROGRESS_KEY), 0, storyList.Count - 1);
	}

	public bool ItIsOver()
	{
		return PlayerPrefs.GetInt (STORY_PROGRESS_KEY) >= storyList.Count;
	}

	public void ResetStory()
	{
		PlayerPrefs.SetInt (STORY_PROGRESS_KEY, 0);
		actualStory = 0;
	}

	public void SelectRandomRival()
	{
		actualRival = Random.Range (0, rivalList.Count);
	}
}
