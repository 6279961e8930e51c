using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads the tour as soon as this scene starts, so it appears only for one frame.
        SceneManager.LoadScene("VirtualTour");
    }

}
