/*
 * Serializable entry pairing a segment count with a difficulty range.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DifficultyElement {

	public int LevelSegments;
	[MinMaxSlider(0,50, true)]
	public Vector2 MinMaxDifficulty;

	[HideInInspector]
	public List<int> IDs;

}
