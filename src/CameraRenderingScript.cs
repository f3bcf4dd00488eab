/*
 * Limits the main camera's drawing of layer 9 objects to 70 units.
 */
using UnityEngine;

public class CameraRenderingScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        float[] distances = new float[32];
        distances[9] = 70;
        Camera.main.layerCullDistances = distances;
    }

}
