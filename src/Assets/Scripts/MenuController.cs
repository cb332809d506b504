/*
 * Adds three UI scenes additively and raises WorldEvents.UIIsLoaded when the last-started one
 * finishes. The first two are not awaited.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{


    // Use this for initialization
    IEnumerator Start()
    {
        SceneManager.LoadSceneAsync("UI_Menu", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("UI_Other", LoadSceneMode.Additive);
        yield return SceneManager.LoadSceneAsync("UI_Offer", LoadSceneMode.Additive);
        WorldEvents.UIIsLoaded();
    }

}
