using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TutorialTests
{
	// The first wins of levels 3 and 9 give a projectile each: the tutorial has four lines the
	// first time and one after; OK closes it and the next level loads.
	[Fact]
	public void NewProjectileTutorialPlaysFourLinesFirstAndOneAfter()
	{
		List<string> log = new List<string>();
		Engine.onLog += log.Add;
		try
		{
			Host.Boot(null);
			Host.Run("menu Unlock All");
			int[] levels = { 2, 8 };
			for (int run = 0; run < 2; run++)
			{
				log.Clear();
				Host.Start("level", levels[run].ToString());
				Host.Run("wait 2");
				Host.Run("tap Start");
				Host.Run("wait 2");
				GlobalObj.instance.OnLevelEnd(true);
				Host.Run("wait 20");
				Assert.Equal(run == 0 ? 4 : 1, log.FindAll(l => l.StartsWith("NewProjectileAvailable: ")).Count);
				Assert.True(SaveData.instance.CurrentProfile().HasProjectile((int)ConstData.instance.GetAssaultData(0, levels[run]).rewardProjectile));
				// the filter fades out also while the game's time stands still
				GlobalObj.instance.timeSpeed = 0f;
				Renderer filter = GlobalObj.instance.hudTut.filter.renderer;
				Host.Run("tap OkButton");
				Host.Run("wait 0.2");
				Assert.True(filter.material.color.a < GlobalObj.instance.hudTut.filterInitAlpha);
				Host.Run("wait 2");
				Assert.Null(GlobalObj.instance.hudTut);
				Assert.Equal(levels[run] + 1, GlobalObj.instance.currentLevelIndex);
			}
		}
		finally
		{
			Engine.onLog -= log.Add;
		}
	}

	// Highlights join the rotation from Init and leave it when destroyed; the rotation flashes one
	// other than the last after a delay within highlightDelay; a full rotation takes no more.
	[Fact]
	public void HighlightsFlashInTurnAndLeaveTheRotation()
	{
		Host.Boot(null);
		Host.Start("level", "0");
		Host.Run("wait 2");
		GlobalObj g = GlobalObj.instance;
		Assert.Equal(1, g.highlighterCount);
		HighlightMesh slot = g.HighlightGO(GameObject.Find("Slot0"));
		HighlightMesh shortcut = g.HighlightGO(GameObject.Find("ShopShortcut"));
		Assert.Equal(new[] { 1, 2 }, new[] { g.FindHighlightMesh(slot), g.FindHighlightMesh(shortcut) });
		Assert.Same(slot.transform.parent, GameObject.Find("Slot0").transform);

		int flashes = 0, last = -1;
		for (int frame = 0; frame < 30 * 20; frame++)
		{
			int current = g.currentHighlightMesh;
			Engine.Frame();
			if (g.highlighters[current].flashing && g.currentHighlightMesh != current)
			{
				Assert.NotEqual(last, current);
				Assert.InRange(g.highlighterTime, g.highlightDelay.x, g.highlightDelay.y);
				last = current;
				flashes++;
			}
		}
		Assert.InRange(flashes, 4, 10);

		g.ForceHighlight(slot);
		Assert.True(slot.flashing);
		Object.Destroy(slot.gameObject);
		Engine.Frame();
		Assert.Equal(2, g.highlighterCount);
		Assert.Equal(1, g.FindHighlightMesh(shortcut));
		Assert.NotEqual(-1, g.currentHighlightMesh);

		for (int i = g.highlighterCount; i < g.highlighters.Length; i++)
			g.HighlightGO(GameObject.Find("Slot0"));
		Assert.Equal(0, g.AddHighlightMesh(shortcut));
		Assert.Equal(g.highlighters.Length, g.highlighterCount);
	}
}
