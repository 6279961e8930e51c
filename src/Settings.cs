/*
 * Persists three preferences in PlayerPrefs (VR mode as an int, language and sound as strings) and
 * mirrors each onto a UI slider. Start reads the stored values to set the sliders, and each public
 * Switch method flips one value, saves it and moves its slider to match. The VR and sound sliders
 * are inverted, with 0 meaning on and 1 meaning off. Escape loads MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour
{
	public Sprite CardboardModeON;
	public Sprite CardboardModeOFF;
	public Button CardboardMode;

	public Sprite GreekLanguage;
	public Sprite EnglishLanguage;
	public Button LanguageBtn;

	public Sprite GyroInput;
	public Sprite HandInput;
	public Button InputBtn;

	public GameObject vrMaskToggle;
	public GameObject gyroscopeToggle;
	public GameObject soundToggle;

	public GameObject languageEn;
	public GameObject languageGr;

	public GameObject languageSlider;
	public GameObject vrMaskSlider;
	public GameObject soundSlider;
	
  	/// <summary>
  	/// Missing keys fall to the else branches, so a first run shows VR off, English and sound off.
  	/// </summary>
  	void Start(){
		//Vr SWITCH
		if(PlayerPrefs.GetInt("VR") == 1){
			vrMaskSlider.GetComponent<Slider>().value = 0;
		} else {
			vrMaskSlider.GetComponent<Slider>().value = 1;
		}
		//LANGUAGE
		if(PlayerPrefs.GetString("Language") == "Greek"){
			languageSlider.GetComponent<Slider>().value = 1;
		} else {
			languageSlider.GetComponent<Slider>().value = 0;
		}
		//SOUND
		if(PlayerPrefs.GetString("Sound") == "ON")
		{
			soundSlider.GetComponent<Slider>().value = 0;
		}
		else
		{
			soundSlider.GetComponent<Slider>().value = 1;
		}

	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("MainMenu");
		}
	}


	//FUNCTIONS
	//CardboardMode on/off
	public void SwitchCBMode(){
		// Any stored value other than 1, including a missing key, counts as off, so the first call
		// enables VR.
		if(PlayerPrefs.GetInt("VR") == 1){
			PlayerPrefs.SetInt("VR", 0);
			vrMaskSlider.GetComponent<Slider>().value = 1;
			Debug.Log("VR Disabled");
		} else {
			PlayerPrefs.SetInt("VR", 1);
			vrMaskSlider.GetComponent<Slider>().value = 0;
			Debug.Log("VR Enabled");
		}
	}
	//SWITCH language
	public void SwitchLanguage(){
		if(PlayerPrefs.GetString("Language") == "Greek"){
			PlayerPrefs.SetString("Language", "English");
			languageSlider.GetComponent<Slider>().value = 0;
			Debug.Log("English Language");
		} else {
			PlayerPrefs.SetString("Language", "Greek");
			languageSlider.GetComponent<Slider>().value = 1;
			Debug.Log("Greek Language");
		}
	}
	//MUTE or UNMUTE Music and Sounds
	public void SwitchSound(){
		// Only the exact string ON counts as on, so a missing key makes this call turn sound on;
		// it also sets the global AudioListener.volume to 0 or 1.
		if(PlayerPrefs.GetString("Sound") == "ON")
		{
			PlayerPrefs.SetString("Sound","OFF");
			AudioListener.volume = 0;
			soundSlider.GetComponent<Slider>().value = 1;
			Debug.Log("SOUND OFF");
		}
		else
		{
			PlayerPrefs.SetString("Sound","ON");
			AudioListener.volume = 1;
			soundSlider.GetComponent<Slider>().value = 0;
			Debug.Log("SOUND ON");
		}
	}
}
