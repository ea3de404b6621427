/*
 * Keeps the scene topped up with coloured globules: while the spawned count is below 80% of
 * unmber, each Update clones the objectGlobule prefab, parents it here, and gives it a random
 * whole-number position and an opaque colour.
 */
using UnityEngine;
using System;

public class GlobuleManger : MonoBehaviour {

    public int unmber;

    public int size;

    public GameObject objectGlobule;
    private System.Random  randomVector = new System.Random();
    private System.Random randomColor = new System.Random();
    
    public int currentNumber = 0;

    void Update()
    {
        // Spawns at most one globule per frame; with unmber 100 it stops once currentNumber
        // reaches 80, and lowering currentNumber lets spawning resume.
        if (currentNumber < unmber * 0.8f)
        {
          

            GameObject globule = (GameObject)Instantiate(objectGlobule);
            globule.transform.parent = transform;
            globule.name = "Globule";
            globule.transform.position = RandomVector(new Vector3(-614f,-614f,0), new Vector3(614,614,0));
            globule.GetComponent<SpriteRenderer>().color = RandomColor();

            currentNumber += 1;
        }
    }

    public Vector3 RandomVector(Vector3 min, Vector3 max)
    {
        Vector3 result = Vector3.zero;
        // Next excludes its upper bound, so with Update's bounds x and y are integers in [-609,
        // 608]; z is Next(0, 0), which returns 0.
        result.x = randomVector.Next((int)min.x + 5, (int)max.x - 5);
        result.y =  randomVector.Next((int)min.y + 5, (int)max.y - 5);
        result.z =  randomVector.Next((int)min.z, (int)max.z);
        return result;
    }
    public Color RandomColor()
    {
        Color c = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value,1.0f);
        return c;
    }
}
