/*
 * Base for world objects with ids that are shown, hidden, spawned and despawned. Showing or
 * spawning activates the object and enables its child colliders, despawning only turns the
 * colliders off, and DespawnObjectAfter schedules Hide.
 */
using UnityEngine;

public class UniqueObject : MonoBehaviour
{
    protected const float TIME_DELTA = 0.05f;

    public int uniqueId;
    public int typeId;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        SetCollider(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void SpawnObject()
    {
        gameObject.SetActive(true);
        SetCollider(true);
    }

    public virtual void DespawnObject()
    {
        SetCollider(false);
    }

    public virtual void DespawnObjectAfter(float time)
    {
        // Any pending Hide is cancelled first, so a repeated call restarts the delay instead of
        // adding another.
        CancelInvoke();
        Invoke(nameof(Hide), time);
    }

    // a building stands on this place
    protected bool CheckOnBuilding()
    {
        return SceneIsland.instance != null
            && SceneIsland.instance.spawnBuildingController != null
            && SceneIsland.instance.spawnBuildingController.CheckPosition(-1, transform.position);
    }

    protected void SetCollider(bool value)
    {
        foreach (var col in GetComponentsInChildren<Collider>(true))
        {
            col.enabled = value;
        }
    }
}
