using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the brain object and the list of its part objects, set in the Inspector.
/// </summary>
public class BrainExplosion : MonoBehaviour
{
    public GameObject mg_BrainObj;
    public List<GameObject> mlist_Parts;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
           
        }
    }


}
