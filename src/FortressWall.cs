/*
 * Keeps a static reference to the most recently awakened FortressWall and clears it when that same
 * object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class FortressWall : MonoBehaviour {
    [System.NonSerialized]
    public static FortressWall instance;
	// Use this for initialization
	public virtual void Awake () {
		instance = this;
	}
	public virtual void OnDestroy(){
		if(instance == this)
			instance = null;
	}
	public virtual void Start () {
	}
	public virtual void Update () {
	}
}
