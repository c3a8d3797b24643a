using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Splash : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(StartNextScene());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator StartNextScene()
    {
        // Waits only for the DontDestroy scene to finish loading; nothing runs after the loop.
        AsyncOperation asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("DontDestroy");

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

}
