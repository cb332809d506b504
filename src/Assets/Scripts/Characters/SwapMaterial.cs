/*
 * Editor context-menu tool that assigns the material mat to each UI Image in all loaded scenes
 * whose material is unset, has Default or Fast in its name, or is already mat, provided the
 * image's color alpha is above 0.5. Images that get the material also get a LowEffectUpdateSize
 * component if they lack one, and the swapped/total count is logged.
 */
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
        List<Image> images = GetAll<Image>();
        int swapped = 0;
        foreach (var image in images)
        {
            if (image.material == null ||
                image.material.name.Contains("Default") ||
                image.material.name.Contains("Fast") ||
                image.material.name.Contains(mat.name))
            {
                if (image.color.a > .5f)
                {
                    swapped++;
                    image.material = mat;
                    var comp = image.GetComponent<LowEffectUpdateSize>();
                    if (comp == null)
                        image.gameObject.AddComponent<LowEffectUpdateSize>();
                }
            }
        }
        Debug.Log(swapped + "/" + images.Count);
    }

    /// <summary>
    /// Collects every GameObject under each loaded scene's roots, including inactive ones, since
    /// the walk goes through transforms, then keeps those that carry a T.
    /// </summary>
    private List<T> GetAll<T>()
    {
        List<GameObject> gameObjs = new List<GameObject>();

        int sceneCount = SceneManager.sceneCount;
        for (int i = 0; i < sceneCount; i++)
        {
            var scene = SceneManager.GetSceneAt(i);
            if (!scene.isLoaded)
                continue;

            var rootList = scene.GetRootGameObjects();
            foreach (GameObject root in rootList)
            {
                gameObjs.AddRange(GetChilds(root));
            }
        }

        return GetType<T>(gameObjs);
    }

    /// <summary>
    /// Depth-first walk that returns the parent before its descendants; a root with two children
    /// that each have one child yields five objects.
    /// </summary>
    private List<GameObject> GetChilds(GameObject parent)
    {
        List<GameObject> gameObjs = new List<GameObject>();
        gameObjs.Add(parent);
        int count = parent.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject child = parent.transform.GetChild(i).gameObject;
            gameObjs.AddRange(GetChilds(child));
        }
        return gameObjs;
    }

    /// <summary>
    /// Keeps the first T component on each object and skips objects without one.
    /// </summary>
    private List<T> GetType<T>(List<GameObject> listObjs)
    {
        List<T> objs = new List<T>();
        T component;
        foreach (GameObject item in listObjs)
        {
            component = item.GetComponent<T>();
            if (component != null)
            {
                objs.Add(component);
            }
        }
        return objs;
    }
}
