using UnityEngine;
using UnityEngine.SceneManagement;

public class removeCardboardManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Any other or unset language leaves both backgrounds as placed in the scene.
        if (PlayerPrefs.GetString("Language") == "Greek")
        {
            backgroundGR.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public GameObject backgroundEN;
    public GameObject backgroundGR;

}
