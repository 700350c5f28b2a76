using UnityEngine;

// The race itself runs in the race scenes, which are not here: the menu needs only the race types.
public class RaceManager : MonoBehaviour
{
	[System.Serializable]
	public enum RaceType
	{
		Circuit,
		LapKnockout,
		SpeedTrap,
		Checkpoints,
		Elimination
	}
}
