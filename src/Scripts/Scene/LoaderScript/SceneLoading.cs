/*
 * Spins the loader image every frame until the UI-loaded event arrives, then stops the spin
 * subscription and destroys its own object; disabling it removes the event listener.
 */
using UnityEngine;
using UniRx;

public class SceneLoading : MonoBehaviour
{
    public Transform loader;
    public float SPEED = 10;
    CompositeDisposable _disposable = new CompositeDisposable();
    void Awake()
    {
        Events.instance.AddListener<EventUILoaded>(UILoadedListener);

        Observable.EveryUpdate()
            .Subscribe(x =>
            {
                loader.transform.Rotate(0, 0, SPEED);
            }).AddTo(_disposable);
    }

    private void UILoadedListener(EventUILoaded arg)
    {
        _disposable.Clear();

        Destroy(gameObject);
    }

    private void OnDisable()
    {
        Events.instance.RemoveListener<EventUILoaded>(UILoadedListener);       
    }
}
