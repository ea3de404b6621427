/*
 * Declares value types for a parsed player record: an ID, a nickname and an array of attributes,
 * each an energy value with a Vector3 location; Start and Update do nothing.
 */
using System;
using UnityEngine;

public class ManageJson : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /*
     * 用于解析的Json
     */
    public struct Player
    {
        public string userID
        {
            get;
            set;
        }

        public string nickName
        {
            get;
            set;
        }

        public Attribute[] attribute;
    }

    public struct Attribute
    {
        public float energy
        {
            get;
            set;
        }

        public Vector3 location;
    }
}
