using UnityEngine;

// A HUD object that takes touches: its sector is the screen rectangle its collider covers through
// the camera that draws it, and a press that starts inside it calls OnTouch.
[System.Serializable]
public class ColObject : MonoBehaviour
{
	public Rect colSector;
	Collider col;
	Camera colCam;

	public virtual void Start()
	{
		InitializeCol(transform);
		UpdateColSector(transform.position);
	}

	public virtual void Update()
	{
		if (colCam && Input.GetMouseButtonDown(0) && colSector.Contains(Input.mousePosition))
			OnTouch();
	}

	public virtual bool OnTouch()
	{
		return false;
	}

	public virtual void OnPauseResume()
	{
	}

	public virtual void OnPause()
	{
	}

	public virtual void OnResume()
	{
	}

	public virtual void OnRestart()
	{
	}

	public virtual void OnMenu()
	{
	}

	// The collider of t (a unit box when it has none) and the highest camera that draws its layer.
	public virtual void InitializeCol(Transform t)
	{
		col = t.collider;
		if (!col)
			col = (Collider)t.gameObject.AddComponent(typeof(BoxCollider));
		colCam = null;
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & 1 << t.gameObject.layer) != 0 && !c.targetTexture && (!colCam || c.depth > colCam.depth))
				colCam = c;
	}

	// The sector follows the object: call it again when it has moved to pos.
	public virtual void UpdateColSector(Vector3 pos)
	{
		if (!colCam)
			return;
		Bounds b = col.bounds;
		Vector3 a = colCam.WorldToScreenPoint(pos + b.center - transform.position - b.extents);
		Vector3 c = colCam.WorldToScreenPoint(pos + b.center - transform.position + b.extents);
		colSector = new Rect(Mathf.Min(a.x, c.x), Mathf.Min(a.y, c.y), Mathf.Abs(c.x - a.x), Mathf.Abs(c.y - a.y));
	}
}
