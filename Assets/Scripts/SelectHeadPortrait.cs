using UnityEngine;

public class SelectHeadPortrait : MonoBehaviour {
    /// <summary>
    /// Public, so a value set in the Inspector overrides this default of 2.
    /// </summary>
    public int count = 2;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
