using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        SceneManager.LoadSceneAsync("UI_Menu", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("UI_Other", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("UI_Offer", LoadSceneMode.Additive);
    }

}
