using UnityEngine;
using System.Collections;

// The HUD counter of the stars the profile has won: its "Count" text shows the total, it scales in
// and out, and a punch swells it when a star is added.
[System.Serializable]
public class StarCount : MonoBehaviour
{
	public TextMesh countText;
	public float showTime = 0.3f;
	public float punchScale = 1.4f;
	public float punchTime = 0.25f;
	public int starCount;

	public virtual void Initialize()
	{
		Transform t = transform.Find("Count");
		if (t)
			countText = t.GetComponent(typeof(TextMesh)) as TextMesh;
		UpdateCount();
	}

	public virtual void UpdateCount()
	{
		starCount = SaveData.instance.CurrentProfile().ComputeStarCount();
		if (countText)
			ShopTextData.OverrideFont(countText).text = starCount.ToString();
	}

	public virtual void Show(bool b)
	{
		float s = b ? 1f : 0f;
		iTween.ScaleTo(gameObject, iTween.Hash("x", s, "y", s, "z", s, "time", showTime, "easetype", b ? "spring" : "easeinback", "ignoretimescale", true));
	}

	// Takes the new total and swells to punchScale and back, in real time.
	public virtual void Punch()
	{
		UpdateCount();
		StopCoroutine("DoPunch");
		StartCoroutine(DoPunch());
	}

	public virtual IEnumerator DoPunch()
	{
		iTween.Stop(gameObject);
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < punchTime)
		{
			float s = Mathf.Lerp(punchScale, 1f, (Time.realtimeSinceStartup - start) / punchTime);
			transform.localScale = new Vector3(s, s, s);
			yield return null;
		}
		transform.localScale = Vector3.one;
	}
}
