/*
 * Serializable int array; GetLevelValue returns -1 when the array is null.
 */
using UnityEngine;

[System.Serializable()]
public class MissionLevels 
{
	public int[] levelValues;
	
	public int GetLevelValue(int index)
	{
		if(levelValues != null)
		return levelValues[index];
		else
		return -1;
	}
}
