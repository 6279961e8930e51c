/*
 * Drives a gaze reticle for the panorama tour. Each frame it raycasts forward from this object and
 * shows the name of any ObjectTrigger it hits. Once the gaze stays on the same name for delay
 * seconds, it vibrates and broadcasts loadThakYou or looked to that object. Progress shows as a
 * circular fill or as a growing reticle, as circularProgress selects. Start reads the VR and
 * HandRotation preferences that Update depends on; with VR off and hand rotation on, touch drags
 * replace head tracking.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainHead : MonoBehaviour
{

    [SerializeField] private RawImage reticleImage;
    [SerializeField] private RawImage transparentBackground;

    [SerializeField] private Text objectLookText;

    [SerializeField] Image circularProgressImage;

    /// <summary>
    /// cameraPoint is the name under the gaze this frame and lastSeen is the one being timed; the
    /// string "null" means nothing, and resetting lastSeen to it after a trigger makes the next
    /// frame start a fresh dwell.
    /// </summary>
    private string cameraPoint;
    private string lastSeen;
    private float timeSeen;
    private float SizeX;
    float minSize;
    float maxSize;
    [SerializeField] float delay;

    [SerializeField] bool circularProgress;

    // rotation fix
    Vector3 firstpoint;
    Vector3 secondpoint;
    float xAngle;
    float yAngle;
    float xAngTemp;
    float yAngTemp;

    private bool vrModeEnabled;
    private bool handRotationInput;

    private void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeRight;
        handRotationInput = false;
        // Integer division: on a 1920-pixel-wide screen minSize is 21 and maxSize is 32, the
        // reticle's rest and full-dwell sizes.
        minSize = Screen.width / 90;
        maxSize = Screen.width / 60;
        lastSeen = "null";
        cameraPoint = "null";
        timeSeen = Time.time;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        transparentBackground.enabled = false;
        objectLookText.enabled = false;
        circularProgressImage.fillAmount = 0;

        reticleImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minSize, minSize);
        circularProgressImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minSize, minSize);

        vrModeEnabled = PlayerPrefs.GetInt("VR") == 1;

        if (PlayerPrefs.GetInt("HandRotation") == 1)
            handRotationInput = true;
        else
            handRotationInput = false;


        GetComponentInParent<Cardboard>().VRModeEnabled = vrModeEnabled;

        Screen.orientation = ScreenOrientation.LandscapeRight;
        // Head tracking is switched off so it does not overwrite the touch-driven rotation set in
        // Update.
        if (!vrModeEnabled && handRotationInput)
            GetComponentInParent<CardboardHead>().trackRotation = false;

        reticleImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minSize, minSize);
        circularProgressImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minSize, minSize);
    }

    private void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainMenu");
        }

        if (!vrModeEnabled && handRotationInput)
        {
            try
            {
                // The rotation is applied before this frame's touch is read, so a drag shows one
                // frame later.
                transform.rotation = Quaternion.Euler(new Vector3(yAngle, xAngle, 0));

                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {

                        firstpoint = Input.GetTouch(0).position;
                        // The angles at touch start are kept so a drag adds to the view where it
                        // began rather than starting from zero.
                        xAngTemp = xAngle;
                        yAngTemp = yAngle;
                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        secondpoint = Input.GetTouch(0).position;

                        // A drag across the full screen width turns 180 degrees of yaw, and one
                        // across the full height turns 90 degrees of pitch; moving the finger up
                        // lowers yAngle.
                        xAngle = xAngTemp + (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;
                        yAngle = yAngTemp - (secondpoint.y - firstpoint.y) * 90.0f / Screen.height;

                    }
                }
            }
            catch (Exception e)
            {
                print("" + e);
            }

        }





        RaycastHit hit;
        float ratio = 0;


        // The ray has no distance limit, so the nearest collider straight ahead is used however
        // far it is.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit))
        {

            if (hit.collider.gameObject.GetComponent<ObjectTrigger>())
            {
                ObjectTrigger script = hit.collider.gameObject.GetComponent<ObjectTrigger>();


                cameraPoint = script.getName();
                transparentBackground.enabled = true;
                objectLookText.enabled = true;
                objectLookText.text = cameraPoint;


                // A dwell only advances while the same name stays under the ray; a new name
                // restarts the timing in the else branch.
                if (cameraPoint == lastSeen)
                {


                    // Info objects show their name but never fill or fire. Because lastSeen is
                    // reset here, holding the gaze fires again after about another delay seconds.
                    if (Time.time - timeSeen > delay && !script.getIsInfo())
                    {
                        Handheld.Vibrate();
                        SizeX = minSize;
                        lastSeen = "null";
                        if (script != null)
                        {
                            // An object named backButton leaves the tour through loadThakYou, and
                            // any other gets looked; BroadcastMessage also reaches the object's
                            // children.
                            if (script.gameObject.name == "backButton")
                                script.BroadcastMessage("loadThakYou");
                            else
                                script.BroadcastMessage("looked");
                        }
                        ratio = 0;
                        reticleImage.enabled = true;

                    }
                    else if (Time.time - timeSeen < delay && !script.getIsInfo())
                    {
                        // Example with delay 2 and sizes 21 and 32: after 0.5 seconds ratio is
                        // 0.25 and SizeX is 23.75. In circular mode the plain reticle is hidden so
                        // only the fill shows.
                        ratio = (Time.time - timeSeen) / delay;
                        SizeX = minSize + (maxSize - minSize) * ratio;
                        if (circularProgress == true)
                            reticleImage.enabled = false;
                        else
                            reticleImage.enabled = true;
                    }


                }
                else
                {
                    lastSeen = cameraPoint;
                    timeSeen = Time.time;
                    ratio = 0;
                    SizeX = minSize;
                    reticleImage.enabled = true;
                }
            }
            // end of gameobject with tag
            else
            {
                // Hits without an ObjectTrigger, and misses, reset the same way: the label is
                // hidden, the reticle returns to rest size and the timer restarts.
                cameraPoint = "null";
                SizeX = minSize;
                lastSeen = cameraPoint;
                timeSeen = Time.time;
                transparentBackground.enabled = false;
                objectLookText.enabled = false;
                ratio = 0;
                reticleImage.enabled = true;
            }
        }
        // end of on reaycast
        else
        {
            cameraPoint = "null";
            SizeX = minSize;
            lastSeen = cameraPoint;
            timeSeen = Time.time;
            transparentBackground.enabled = false;
            objectLookText.enabled = false;
            ratio = 0;
            reticleImage.enabled = true;
        }

        // switch for circular progress

        if (circularProgress == true)
            circularProgressImage.fillAmount = ratio;
        else
            reticleImage.GetComponent<RectTransform>().sizeDelta = new Vector2(SizeX, SizeX);
    }


}
