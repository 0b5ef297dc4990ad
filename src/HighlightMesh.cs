using UnityEngine;
using System.Collections;

// A copy of a target's mesh laid just in front of it, in GlobalObj's highlight rotation from Init
// until it is destroyed; it flashes when the rotation picks it.
[System.Serializable]
public class HighlightMesh : MonoBehaviour
{
	public Renderer target;
	public float flashTime = 0.5f;
	public float flashScale = 1.15f;
	public bool flashing;

	public virtual void Init(Renderer renderer, MeshFilter meshFilter)
	{
		target = renderer;
		if (renderer)
		{
			transform.parent = renderer.transform;
			gameObject.layer = renderer.gameObject.layer;
		}
		transform.localPosition = new Vector3(0f, 0f, -0.01f);
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		MeshFilter copy = GetComponent(typeof(MeshFilter)) as MeshFilter;
		if (copy && meshFilter)
			copy.sharedMesh = meshFilter.sharedMesh;
		if (this.renderer)
			this.renderer.enabled = false;
		GlobalObj.instance.AddHighlightMesh(this);
	}

	public virtual void StartHighlight()
	{
		if (!gameObject.activeInHierarchy)
			return;
		StopCoroutine("DoHighlight");
		StartCoroutine(DoHighlight());
	}

	// In real time, so highlights also flash while the game is paused: the copy shows, grows to
	// flashScale and fades out.
	public virtual IEnumerator DoHighlight()
	{
		flashing = true;
		float start = Time.realtimeSinceStartup;
		for (float f = 0f; f < 1f; f = (Time.realtimeSinceStartup - start) / flashTime)
		{
			transform.localScale = Vector3.one * Mathf.Lerp(1f, flashScale, f);
			if (renderer)
			{
				renderer.enabled = true;
				renderer.material.color = new Color(1f, 1f, 1f, 1f - f);
			}
			yield return null;
		}
		transform.localScale = Vector3.one;
		if (renderer)
			renderer.enabled = false;
		flashing = false;
	}

	public virtual void OnDestroy()
	{
		if (GlobalObj.instance)
			GlobalObj.instance.RemoveHighlightMesh(this);
	}
}
