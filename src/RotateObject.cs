using UnityEngine;

public class RotateObject : MonoBehaviour {

    public float RoteationSpeed;
    public bool mb_ZAxis;

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
       // Rotates about the object's own up axis at RoteationSpeed degrees per second; mb_ZAxis is
       // not read.
       transform.Rotate(Vector3.up * RoteationSpeed * Time.deltaTime);        // Default rotation for arrows
    }
}
