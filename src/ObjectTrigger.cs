/*
 * Holds per-object data for gaze targets: a bilingual label, an info flag that stops triggering,
 * and a panorama material that looked sets as the skybox.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectTrigger : MonoBehaviour
{
    public string nameGR;
    public string nameEN;
    public bool isInfo;

    public Material panoToRender;

     public string getName()
    {
        // Any Language value other than Greek returns the English name.
        if (PlayerPrefs.GetString("Language") == "Greek")
        {
            return nameGR;
        }
        else
        {
            return nameEN;
        }
    }

    public bool getIsInfo()
    {
        return isInfo;
    }

    public void looked()
    {
        RenderSettings.skybox = panoToRender;
    }

    public void loadHome()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void loadThakYou()
    {
        if (PlayerPrefs.GetInt("VR") == 1)
        {
            SceneManager.LoadScene("thankyouVR");
        }
        else if(PlayerPrefs.GetInt("VR") == 0)
        {
            SceneManager.LoadScene("thankyouPlain");
        }

    }
}
