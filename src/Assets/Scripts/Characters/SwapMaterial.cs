using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SwapMaterial : MonoBehaviour
{
    public Material mat;

    [ContextMenu("Swap")]
    public void Swap()
    {
        List<Image> tmp = GetAll<Image>();
        int i = 0;
        foreach (var item in tmp)
        {
            if (item.material == null ||
                item.material.name.Contains("Default") ||
                item.material.name.Contains("Fast") ||
                item.material.name.Contains(mat.name))
            {
                if (item.color.a > .5f)
                {
                    i++;
                    item.material = mat;
                    var comp = item.GetComponent<LowEffectUpdateSize>();
                    if (comp == null)
                        item.gameObject.AddComponent<LowEffectUpdateSize>();
                }
            }
        }
        Debug.Log(i + "/" + tmp.Count);
    }

    private List<T> GetAll<T>()
    {
        List<GameObject> gameObjs = new List<GameObject>();

        int rootCount = SceneManager.sceneCount;
        for (int i = 0; i < rootCount; i++)
        {
            var scene = SceneManager.GetSceneAt(i);
            if (!scene.isLoaded)
                continue;

            var rootList = scene.GetRootGameObjects();
            foreach (GameObject item in rootList)
            {
                gameObjs.AddRange(GetChilds(item));
            }
        }

        List<T> objs = GetType<T>(gameObjs);

        return objs;
    }

    private List<GameObject> GetChilds(GameObject parent)
    {
        List<GameObject> gameObjs = new List<GameObject>();
        gameObjs.Add(parent);
        int count = parent.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject tmp = parent.transform.GetChild(i).gameObject;
            List<GameObject> tmpList = GetChilds(tmp);
            gameObjs.AddRange(tmpList);
        }
        return gameObjs;
    }

    private List<T> GetType<T>(List<GameObject> listObjs)
    {
        List<T> objs = new List<T>();
        T objNull;
        foreach (GameObject item in listObjs)
        {
            objNull = item.GetComponent<T>();
            if (objNull != null)
            {
                objs.Add(objNull);
            }
        }
        return objs;
    }
}
