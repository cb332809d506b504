/*
 * Base for controllers that track the world objects of one UniqueObjectType. When an
 * EventUpdateWorldCell of that type arrives, it adds or removes the cell's objects, and it hides
 * newly added objects that the subclass reports as despawned. Awake starts a coroutine that calls
 * CheckSpawn every five seconds and registers the subclass listeners; OnDestroy removes both
 * listeners. Subclasses override the virtual hooks. The protected helpers find objects by uniqueId
 * and hide, show, spawn or despawn them, doing nothing when no object is found.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SpawnController : MonoBehaviour
{
    public UniqueObjectType spawnControllerType;
    public List<UniqueObject> objects = new List<UniqueObject>();
    const float WAIT_TIME = 5;

    public void Awake()
    {
        StartCoroutine(CheckTimeSpawn());
        AddListener();
        Events.instance.AddListener<EventUpdateWorldCell>(ActionUpdateObjectsList);
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<EventUpdateWorldCell>(ActionUpdateObjectsList);
        RemoveListener();
    }

    void ActionUpdateObjectsList(EventUpdateWorldCell arg)
    {
        // Events for other object types are ignored, so several controllers can listen to the same
        // event.
        if (spawnControllerType != arg.type)
            return;

        if (arg.isLoad)
        {
            AddObjects(arg.listObj);
        }
        else
        {
            RemoveObjects(arg.listObj);
        }
    }

    public virtual void AddListener() { }
    public virtual void RemoveListener() { }
    public virtual void Load() { }
    public virtual void ShowDespawed() { }

    protected void HideStatickObject(int id)
    {
        var uniqueObject = GetObjectsById(id);
        // Unity's implicit bool check skips a null or destroyed object.
        if (uniqueObject)
            uniqueObject.Hide();
    }

    protected void ShowStatickObject(int id)
    {
        var uniqueObject = GetObjectsById(id);
        if (uniqueObject)
            uniqueObject.Show();
    }

    protected void DespawnStatickObject(UniqueObject findObject)
    {
        if (findObject)
            findObject.DespawnObject();
    }

    protected void SpawnStatickObject(int id)
    {
        UniqueObject findObject = GetObjectsById(id);

        if (findObject)
            findObject.SpawnObject();
    }

    IEnumerator CheckTimeSpawn()
    {
        while (true)
        {
            // The wait comes first, so the first CheckSpawn runs five seconds after Awake.
            yield return new WaitForSeconds(WAIT_TIME);
            CheckSpawn();
        }
    }

    public virtual void CheckSpawn()
    {
    }

    protected UniqueObject GetObjectsById(int objectUniqueId)
    {
        // Null entries are skipped, and the first match wins if an id appears twice.
        return objects.Find(r => r != null && r.uniqueId == objectUniqueId);
    }

    void AddObjects(List<UniqueObject> listObj)
    {
        if (listObj == null)
            return;

        for (var i = 0; i < listObj.Count; i++)
        {
            // Objects are added without a duplicate check. isDespawned is the subclass hook, which
            // returns false in the base class.
            objects.Add(listObj[i]);

            if (isDespawned(listObj[i].uniqueId))
                HideStatickObject(listObj[i].uniqueId);
        }
    }

    void RemoveObjects(List<UniqueObject> listObj)
    {
        if (listObj == null)
            return;

        for (var i = 0; i < listObj.Count; i++)
        {
            // Removes every entry that carries the id, including duplicates and entries from other
            // cells that share it.
            objects.RemoveAll(r => r != null && r.uniqueId == listObj[i].uniqueId);
        }
    }

    public virtual UniqueObject[] GetChildren(List<UniqueObject> listObj) { return null; }

    public virtual bool isDespawned(int objectUniqueId) { return false; }

    /// <summary>
    /// Returns positions of active objects of the given type. A child named "TargetObject" supplies
    /// the position when present; otherwise the object's own position is used.
    /// </summary>
    public List<Vector3> GetObject(int typeId)
    {
        var posList = new List<Vector3>();
        for (var i = 0; i < objects.Count; i++)
        {
            if (objects[i].typeId == typeId && objects[i].gameObject.activeInHierarchy)
            {
                var targetPoint = objects[i].transform.Find("TargetObject");
                if (targetPoint != null)
                    posList.Add(targetPoint.transform.position);
                else
                    posList.Add(objects[i].transform.position);
            }
        }
        return posList;
    }
}
