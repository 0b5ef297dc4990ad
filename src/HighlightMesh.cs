using UnityEngine;

[System.Serializable]
public class HighlightMesh : MonoBehaviour
{
	public virtual void StartHighlight()
	{
		// Job 12: highlights
		throw new System.NotImplementedException("job 12");
	}

	public virtual void Init(Renderer renderer, MeshFilter meshFilter)
	{
		// Job 12: highlights
		throw new System.NotImplementedException("job 12");
	}
}
