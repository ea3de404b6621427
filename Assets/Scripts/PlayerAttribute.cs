using UnityEngine;

/// <summary>
/// Holds single-player values only; Start and Update are empty.
/// </summary>
public class PlayerAttribute : MonoBehaviour
{

    public float energy;        //当前体积（单机）

    public float speed;         //移动速度（单机）

    public string nickName;     //昵称（单机）

    public Vector3 location;    //所在位置（单机）

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
