using UnityEngine;

// Puts a box in the world where each box of dropped items lies; the box goes away itself once emptied (DropboxController).
public class SpawnDropBoxController : MonoBehaviour
{
    const string PREFAB_NAME = "DropBox";

    public void Awake()
    {
        Events.instance.AddListener<EventDropItem>(DropItemListener);
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<EventDropItem>(DropItemListener);
    }

    void DropItemListener(EventDropItem arg)
    {
        var box = PullObjects.Get(PREFAB_NAME);
        box.transform.position = arg.box.pos;
        box.GetComponent<DropboxController>().id = arg.box.id;
        box.SetActive(true);
    }
}
