using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drag-to-look: while one finger is down, head tracking is paused and the view follows the drag;
/// lifting the finger, or the system cancelling the touch, recenters and resumes tracking.
/// </summary>
public class handRotate : MonoBehaviour
{

    private CardboardHead head;

    private float xAngle;
    private float yAngle;

    private float xAngleTemp;
    private float yAngleTemp;

    private Vector2 firstPoint;
    private Vector2 secondPoint;

    GameObject rotationTarget;

    // Use this for initialization
    void Start()
    {
        rotationTarget = GameObject.FindGameObjectWithTag("rotationTarget");
        StartCoroutine(initiateHead());
    }

    IEnumerator initiateHead()
    {
        // Waits one frame so the CardboardHead component exists before it is fetched.
        yield return 0;
        head = (CardboardHead)gameObject.GetComponent(typeof(CardboardHead));
        head.target = rotationTarget.transform;

    }




    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                head.trackRotation = false;
                firstPoint = Input.GetTouch(0).position;
                // Starting angles are negated so the drag math below can negate them back in
                // Quaternion.Euler.
                xAngleTemp = -head.transform.localEulerAngles.y;
                yAngleTemp = -head.transform.localEulerAngles.x;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                secondPoint = Input.GetTouch(0).position;
                // A full screen-width drag turns 180 degrees; a full screen-height drag tilts 90
                // degrees. Example: 1920 wide, 480 px right adds 45 degrees.
                xAngle = xAngleTemp + (secondPoint.x - firstPoint.x) * 180.0f / Screen.width;
                yAngle = yAngleTemp - (secondPoint.y - firstPoint.y) * 90.0f / Screen.height;
                transform.rotation = Quaternion.Euler(-yAngle, -xAngle, 0.0f);
                // The head target gets the same rotation so the view stays on it when tracking
                // resumes.
                rotationTarget.transform.rotation = Quaternion.Euler(-yAngle, -xAngle, 0.0f);


            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                Cardboard.sdk.Recenter();
                head.trackRotation = true;
            }
        }


    }
}
