/*
 * Name-keyed object pool whose single instance is found lazily in the scene. Get hands out an
 * inactive pooled instance of a name, or instantiates a new one from a prefab found by trying a
 * list of resource folders in order. Return either parks the object, deactivated, under a per-name
 * holder for reuse, or destroys it and forgets it. The pool key is the GameObject's name, so
 * pooled objects must keep their names.
 */
using System.Collections.Generic;
using UnityEngine;

public class PullObjects : MonoBehaviour
{
    private static PullObjects _instance;
    /// <summary>
    /// Found with FindObjectOfType on first use and cached. The lookup repeats while the cached
    /// reference compares equal to null.
    /// </summary>
    public static PullObjects instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<PullObjects>();

            return _instance;
        }
    }

    /// <summary>
    /// loadPrefab caches prefabs by name, parents holds one holder transform per name, and child
    /// lists every live instance made for a name, active or not.
    /// </summary>
    public Dictionary<string, GameObject> loadPrefab = new Dictionary<string, GameObject>();
    public Dictionary<string, Transform> parents = new Dictionary<string, Transform>();
    public Dictionary<string, List<GameObject>> child = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Searched top to bottom and the first hit wins, so a name under prefab/Static/Stones/ shadows
    /// the same name under prefab/Static/.
    /// </summary>
    private static string[] prefabPaths = new string[]
    {
        "prefab/Static/Stones/" ,
        "prefab/Static/stvol/",
        "prefab/Static/Grass/",
        "prefab/Static/",
        "prefab/Resources/",
        "prefab/Weapon/"       ,
        "prefab/Buildings/",
        "prefab/Bullet/"       ,
        "prefab/Dinos/"
    };

    [ContextMenu("Print Stat")]
    public void PrintStat()
    {

        Debug.Log("Load item: " + child.Keys.Count);
        foreach (var i in child.Keys)
            Debug.Log(i + " " + child[i].Count);
    }


    [ContextMenu("PreLoad")]
    public void PreLoad()
    {
        PreLoad("palm2", 7);
    }
    public void PreLoad(string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            AddObject(name);
        }
    }


    public static GameObject Get(string name)
    {
        return instance.GetObject(name);
    }

    public static void Return(GameObject obj, bool destroy = false)
    {
        instance.ReturnObject(obj, destroy);
    }

    public GameObject GetObject(string name)
    {
        if (!child.ContainsKey(name))
        {
            return AddObject(name);
        }
        else
        {
            // An instance counts as free only while it is inactive, and destroyed entries are
            // skipped.
            GameObject _loadObj = child[name].Find(item => item != null && !item.activeSelf);
            if (_loadObj != null) 
                return _loadObj;
            else
                return AddObject(name);
        }
    }

    public void ReturnObject(GameObject obj, bool destroy = false)
    {
        if (!destroy)
        {
            // Parked under the holder for its name and deactivated, which makes it free again
            // while it stays in the list.
            obj.transform.parent = GetParent(obj.name);
            obj.SetActive(false);
        }
        else
        {
            string _key = obj.name;
            List<GameObject> _lst;
            if (child.TryGetValue(_key, out _lst))
            {
                _lst.Remove(obj);
                // Once no instance of a name remains, its list and cached prefab are dropped, and
                // the next Get loads the prefab again.
                if (_lst.Count == 0)
                {
                    child.Remove(_key);
                    loadPrefab.Remove(_key);
                }
            }
            Destroy(obj);
        }
    }

    private GameObject AddObject(string name)
    {
        GameObject _loadPrefab = GetPrefab(name);

        if (_loadPrefab == null)
            return null;

        GameObject _resultObj = Instantiate(_loadPrefab);

        _resultObj.SetActive(false);
        // Overwrites Unity's clone suffix so that the name equals the key Return looks up.
        _resultObj.name = name;
        _resultObj.transform.parent = GetParent(name);

        List<GameObject> _lst;
        if (!child.TryGetValue(_resultObj.name, out _lst))
        {
            _lst = new List<GameObject>();
            child.Add(name, _lst);
        }
        _lst.Add(_resultObj);
        child[name] = _lst;

        return _resultObj;
    }

    private GameObject GetPrefab(string name)
    {
        GameObject prefab = null;
        if (!loadPrefab.TryGetValue(name, out prefab))
        {
            for (int i = 0; i < prefabPaths.Length; i++)
            {
                prefab = QualityManager.GetObject(prefabPaths[i] + name);
                if (prefab != null)
                    break;
            }

            // Failures are not cached, so every request for an unknown name searches all folders
            // again and logs.
            if (prefab == null)
            {
                Debug.Log("Can't load " + name);
                return null;
            }
            loadPrefab.Add(name, prefab);
        }

        return prefab;
    }

    private Transform GetParent(string name)
    {
        Transform _resultObj;
        if (!parents.TryGetValue(name, out _resultObj))
        {
            // Holder objects are created on demand as children of the pool, named with an
            // underscore prefix.
            GameObject parentObject = new GameObject();
            parentObject.transform.parent = transform;
            parentObject.name = string.Format("_{0}", name);
            _resultObj = parentObject.transform;
            parents.Add(name, _resultObj);
        }
        return _resultObj;
    }
}
