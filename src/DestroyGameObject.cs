using UnityEngine;

public class DestroyGameObject : MonoBehaviour
{
    public static DestroyGameObject myScript;
    public GameObject[] DelObj;

    void Awake()
    {
        myScript = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Every listed object is destroyed each time this component is enabled, and destruction
        // takes effect at the end of the frame.
        for (int i = 0; i < DelObj.Length; i++)
        {
            Destroy(DelObj[i]);
        }
    }
}
