/*
 * Serializable achievement record: text, icon, progress toward a goal, reward amounts and level.
 */
using UnityEngine;


[System.Serializable]
public class Archivement  {
	

	public int id;
	public string description = "";
	public string name = "";
	public Sprite iconSprite;
	public int currentProgress;
	public int maxProgress; 
	public int[] prizeAmounts = new int[3];
	public int level;


}
