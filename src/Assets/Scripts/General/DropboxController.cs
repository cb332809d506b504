using UnityEngine;

// A box of dropped items lying in the world; it goes away when its DropBox is emptied.
public class DropboxController : MonoBehaviour
{
    public int id;

    private void OnEnable()
    {
        Events.instance.AddListener<EventDropItemDestroy>(DropItemDestroyListener);
    }

    private void OnDisable()
    {
        Events.instance.RemoveListener<EventDropItemDestroy>(DropItemDestroyListener);
    }

    private void DropItemDestroyListener(EventDropItemDestroy arg)
    {
        if (arg.id == id)
        {
            Destroy(gameObject);
        }
    }
}
