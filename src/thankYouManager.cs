/*
 * Shows the Greek background object when the saved language is Greek and otherwise leaves both
 * backgrounds untouched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class thankYouManager : MonoBehaviour {
    public GameObject backgroundEN;
    public GameObject backgroundGR;

    void Start()
    {
        if (PlayerPrefs.GetString("Language") == "Greek" ){
            backgroundGR.SetActive(true);
        }
    }

    void Update()
    {
    }
}
