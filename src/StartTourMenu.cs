using UnityEngine;
using UnityEngine.SceneManagement;

public class StartTourMenu : MonoBehaviour
{
	public GameObject backgroundGR;
	public void Start()
	{
		if (PlayerPrefs.GetString("Language") == "Greek")
		{
			// The Greek background is only switched on, never off.
			backgroundGR.SetActive(true);
		}
	}
	//for start tour button
	public void StartSelectScene()
	{
		SceneManager.LoadScene("SelectScene");
	}

	//for starting tour button
	public void StartVirtualTour()
	{
		// VR values other than 0 or 1 load no scene.
		if(PlayerPrefs.GetInt("VR") == 0)
		{
			SceneManager.LoadScene("Loading");
		}
		else if(PlayerPrefs.GetInt("VR")==1)
		{
			// Any language but Greek, including unset, gets the English cardboard scene.
			if(PlayerPrefs.GetString("Language")!="Greek")
			{
				SceneManager.LoadScene("insertCardboardEN");
			}
			else if(PlayerPrefs.GetString("Language")=="Greek")
			{
				SceneManager.LoadScene("insertCardboardGR");
			}
		}
	}
	//for new backbutton , to go back to main menu
	public void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			SceneManager.LoadScene("MainMenu");
		}
	}
}
