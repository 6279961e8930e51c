using UnityEngine;

public class nadirRotate : MonoBehaviour
{
    public GameObject head; 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the object turned opposite the head's yaw, 180 degrees offset, leaving pitch and
        // roll alone.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x,(180 + head.transform.eulerAngles.y),transform.eulerAngles.z);
    }
}
