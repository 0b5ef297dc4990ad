/*
 * Plays a level from boot to quit on a fresh temporary data folder. Host.Start refuses level 33
 * and the locked level 3 until Unlock All; it then loads stage 0's scene with a SpringScene, a
 * lobby and level index 3. Host.Run accepts a wait with a trailing comment and returns false for
 * quit, which logs OnApplicationQuit and writes the prefs file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class PlayerTests
{
	[Fact]
	public void LevelOpensTheAssaultWithItsLobbyAndQuitSavesThroughGlobalObj()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		List<string> log = new List<string>();
		Host.Boot(dir);
		Engine.onLog += log.Add;
		try
		{
			// the select screens' range and locks hold; Unlock All opens the levels locked by play
			Assert.False(Host.Start("level", "33"));
			Assert.False(Host.Start("level", "3"));
			Host.Run("menu Unlock All");
			Assert.True(Host.Start("level", "3"));
			Assert.Equal(ConstData.instance.stageData[0].sceneName, Application.loadedLevelName);
			Assert.IsType<SpringScene>(SceneDefs.instance);
			Assert.NotNull(Lobby.instance);
			Assert.Equal(3, GlobalObj.instance.currentLevelIndex);
			Assert.True(Host.Run("wait 0.5 # comment"));
			Assert.DoesNotContain("OnApplicationQuit", log);

			Assert.False(Host.Run("quit"));
			Assert.Contains("OnApplicationQuit", log);
			Assert.True(File.Exists(Path.Combine(dir, CustomPlayerPrefs.fileName)));
		}
		finally
		{
			Engine.onLog -= log.Add;
			Directory.Delete(dir, true);
		}
	}
}
