using UnityEngine;

public class Testmony : MonoBehaviour {

    public SphereCollider sphereCollider;
    public Transform tr;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Bounds is an axis-aligned box, so points in its corners outside the sphere still log
        // true.
        Debug.Log(sphereCollider.bounds.Contains(tr.position));
	}
}
