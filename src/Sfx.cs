/*
 * Lists sound-effect Types and, at matching positions, the file name for each.
 */
using UnityEngine;

public class Sfx {
	public enum Type{
		sfx_bonus,
		sfx_CASHREG,
		sfx_click,
		sfx_Gas,
		sfx_gameOver,
		
	}
	public static string[] sfxFiles = new string[] {
		"bonus",
		"sfx_CASHREG",
		"sfx_click",
		"sfx_Gas",
		"GameOver",
		
	};
}
