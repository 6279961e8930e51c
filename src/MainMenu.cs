/*
 * Runs the main menu. Start fills in any missing preferences with defaults (English, VR on, sound
 * on), applies the sound setting and shows the Greek background when needed; the buttons load the
 * settings, state-selection and credits scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public GameObject backgroundGR;
    public GameObject backgroundEN;

    public bool clearPrefs;

    public void Start()
    {
        // clearPrefs wipes every saved setting first, so the defaults below are written again.
        if (clearPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetString("Language", "English"); 
        }

        if (!PlayerPrefs.HasKey("VR"))
        {
            PlayerPrefs.SetInt("VR", 1);
        }
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetString("Sound", "ON");
        }
        AudioListener.volume = PlayerPrefs.GetString("Sound") == "ON" ? 1 : 0;

        

        if (PlayerPrefs.GetString("Language") == "Greek")
            backgroundGR.SetActive(true);
    }

    public void StartSettings()
    {
        SceneManager.LoadScene("Settings");
    }

    public void StartVirtualTour()
    {
        SceneManager.LoadScene("selectState");
    }

    public void openCredits()
    {
        SceneManager.LoadScene("credits");

    }
}
