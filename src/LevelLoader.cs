/*
 * Lists the race levels Level1 through Level9. LoadLevel passes the loading of LevelScene to
 * Fader.FadeOut as its callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.Collections.Generic;
using DeadlyRun.Utils;

public class LevelLoader : GameGlobalMonoBehaviour<LevelLoader> {
	[SerializeField]
	public string levelName = "SampleLevel";
	public static readonly List<string> AllRaceLevels = Enumerable.Range(1,9).Select(i => "Level" + i).ToList();
	public void LoadLevel() {
		Fader.FadeOut(()=> {
			SceneManager.LoadScene("LevelScene");
		});
	}

}
