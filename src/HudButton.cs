/*
 * A collider HUD button whose hudType chooses pause/resume, restart or menu when touched; pause
 * state is GlobalObj's timeSpeed, 0 meaning paused and 1 running. Start caches the renderer's
 * shared material, registers the collider and then hides the button.
 */
using UnityEngine;

[System.Serializable]
public class HudButton : ColObject
{
	Material material;
	
	[System.Serializable]
	public enum HudType
	{
		PAUSE_RESUME,
		RESTART,
		MENU,
		HUD_COUNT
	}
	public HudType hudType = HudType.PAUSE_RESUME;
	
	public override void Start()
	{
		if(material==null)
		{
			Renderer mr = (Renderer)gameObject.GetComponent(typeof(Renderer));
			if (mr) material = mr.sharedMaterial;
		}
		InitializeCol(transform);
		UpdateColSector(transform.position);
		gameObject.SetActive(false);
	}	

	public override bool OnTouch()
	{
		// Setting the colour on the shared material tints every object using that material.
		material.SetColor("_AddColor", Color.white*0.33f);
		bool result;
		switch(hudType)
		{
			case HudType.PAUSE_RESUME:
				OnPauseResume();
				result = true;
				break;
			case HudType.RESTART:
				OnRestart();
				result = true;
				break;
			case HudType.MENU:
				OnMenu();
				result = true;
				break;
			default:
				// HUD_COUNT and any other value report the touch as not handled.
				result = false;
				break;
		}
		return result;
	}
	
	public override void OnPauseResume()
	{
		if(GlobalObj.instance.timeSpeed == 0)
			OnResume();
		else
			OnPause();
	}

	public override void OnPause()
	{
		GlobalObj.instance.timeSpeed = 0;
	}

	public override void OnResume()
	{
		GlobalObj.instance.timeSpeed = 1;
	}

	public override void OnRestart()
	{
		// This toggles the speed first: from 0 it becomes 1, from any other value it becomes 0.
		OnPauseResume();
		GlobalObj.instance.RestartLevel();
	}

	public override void OnMenu()
	{
		
	}
}
