using UnityEngine;
using System.Collections;

// The HUD camera and its fade: a black quad over the whole screen whose alpha fades the screen out.
[System.Serializable]
public class HudCamera : MonoBehaviour
{
	public delegate void FadeCB(object obj);

	public Renderer fadeRenderer;
	public float fadeTime = 0.5f;

	// The screen is clear and the camera draws: any fade under way ends without its callback.
	public virtual void Init()
	{
		StopCoroutine("DoFade");
		camera.enabled = true;
		SetFade(0f);
		EnableRenderer(false);
	}

	// Shows or hides the fade quad, whatever its alpha.
	public virtual void EnableRenderer(bool b)
	{
		if (fadeRenderer)
			fadeRenderer.enabled = b;
	}

	// Fades the screen to black in real time, so it also runs while the game is paused, then calls
	// onComplete with param.
	public virtual void StartFadeOut(FadeCB onComplete, object param)
	{
		StopCoroutine("DoFade");
		StartCoroutine(DoFade(onComplete, param));
	}

	public virtual IEnumerator DoFade(FadeCB onComplete, object param)
	{
		EnableRenderer(true);
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < fadeTime)
		{
			SetFade((Time.realtimeSinceStartup - start) / fadeTime);
			yield return null;
		}
		SetFade(1f);
		if (onComplete != null)
			onComplete(param);
	}

	public virtual void SetFade(float alpha)
	{
		if (fadeRenderer)
			fadeRenderer.material.color = new Color(0f, 0f, 0f, alpha);
	}

	// Back from the background the screen may have changed: the camera takes its aspect again and
	// the game pauses itself where it may.
	public virtual void OnPause(bool paused)
	{
		if (paused)
			return;
		camera.ResetAspect();
		if (GlobalObj.instance)
			GlobalObj.instance.OnBackFromBG();
	}
}
