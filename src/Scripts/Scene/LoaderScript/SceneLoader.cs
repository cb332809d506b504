/*
 * Loading screen that rotates the loader image by SPEED degrees every frame, not scaled by time,
 * while NextScene (Menu by default) loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static string NextScene = "Menu";
    public Transform loader;
    public float SPEED = 10;
 
    private const float step = 0.05f;

    CompositeDisposable _disposable = new CompositeDisposable();
    void Start()
    {
        Observable.EveryUpdate()
            .Subscribe(x =>
            {
                loader.transform.Rotate(0, 0, SPEED);
            }).AddTo(_disposable);


        StartCoroutine(LoadLevelWithProgress());
    }

    private IEnumerator LoadLevelWithProgress()
    {

        // Single mode unloads the current scene, which disables this object; OnDisable then clears
        // the spin subscription.
        AsyncOperation async = SceneManager.LoadSceneAsync(NextScene);

        while (!async.isDone)
        {
            yield return null;
        }

    }

    private void OnDisable()
    {
        _disposable.Clear();
    }



}
