/*
 * Startup screen that initializes app services, then moves to SceneLoader after three seconds, or
 * sooner on a click once consent is chosen.
 */
using GFM.GDPR;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{

    private const float SHOW_DELAY = 3f;

    // Use this for initialization
    void Start()
    {
        MApplication.instance.Init();
        GDPRCanvas.instance.Init();
        Invoke("LoadScene", SHOW_DELAY);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Settings.ConsentIsSelect)
        {
            // Cancels the pending timed call so that LoadScene runs only once.
            CancelInvoke();
            LoadScene();
        }
    }

    void GDPRCanvasInit()
    {
    }

    void LoadScene()
    {
        GDPRCanvas.instance.Show(false, delegate ()
        {
            MyAppodeal.instance.Init();
            SceneManager.LoadScene("SceneLoader");
        });
    }


}
