/*
 * Pairs each music Type with the file name at its position.
 */
using UnityEngine;

public class Music {
	public enum Type{
		InGameMusic,
		GameOverMusic,
	}
	public static string[] musicFiles = new string[] {
		"Hustle",
		"GameOverNew",
		
	};
}
