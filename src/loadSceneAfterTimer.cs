/*
 * After WaitTime seconds, loads the scene chosen for the saved Language. If the language is
 * neither Greek nor English, nothing loads and the loop waits again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadSceneAfterTimer : MonoBehaviour
{
    public float WaitTime;
    public string SceneToLoadEN;
    public string SceneToLoadGR;

    private IEnumerator coroutine;
    private void Start()
    {
        coroutine = WaitAndLoad(WaitTime);
        StartCoroutine(coroutine);
    }

    private IEnumerator WaitAndLoad(float waitTime)
    {
        while (true)
        {
            // By default, loading replaces the current scene, which ends this loop along with its
            // object.
            yield return new WaitForSeconds(waitTime);
            if (PlayerPrefs.GetString("Language") == "Greek")
                SceneManager.LoadScene(SceneToLoadGR);
            else if (PlayerPrefs.GetString("Language") == "English")
                SceneManager.LoadScene(SceneToLoadEN);
        }
    }
}
