/*
 * Extends UniqueObject so a resource object hides itself when CheckOnBuilding reports a building
 * on it, and otherwise swaps between static and dissolving materials. Spawning and showing restore
 * the static materials. Despawning turns the collider off, switches to the dissolving materials
 * and raises their _SliceAmount over about two seconds before deactivating the object. Swaps match
 * each shared material by position in the two arrays, so dissolvingMat[i] and staticMat[i] must be
 * a pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class ResourceObject : UniqueObject
{
    public Material[] dissolvingMat;
    public Material[] staticMat;
    private List<Renderer> rendsList;

    public override void Show()
    {
        if (CheckOnBuilding())
        {
            Hide();
            return;
        }

        base.Show();
        SetStaticMaterials();
    }

    public override void SpawnObject()
    {
        if (CheckOnBuilding())
        {
            Hide();
            return;
        }

        base.SpawnObject();
        SetStaticMaterials();
        SetCollider(true);
    }

    public override void DespawnObject()
    {
        base.DespawnObject();
        SetCollider(false);
        StartCoroutine(Despawn());
    }

    IEnumerator Despawn()
    {
        var time = 0f;
        var timeMax = 2f;
        SetDissolvingMaterials();
        
        do
        {
            // The slice fraction rises in steps of TIME_DELTA/2. The loop exits as soon as time
            // passes 2, so the last value set is at most 1.
            SetSliceAmount(time/timeMax);
            time += TIME_DELTA;

            if (time > timeMax) break;

            yield return new WaitForSeconds(TIME_DELTA);
        } while (true);

        gameObject.SetActive(false);
    }

    [ContextMenu("SetStaticMaterials")]
    void SetStaticMaterials()
    {
        SetMaterials(dissolvingMat,staticMat);
    }

    [ContextMenu("SetDissolvingMaterials")]
    void SetDissolvingMaterials()
    {
        SetMaterials(staticMat,dissolvingMat);
    }

    void SetMaterials(Material[] fromMats, Material[] toMats)
    {
        FindRenderers();
        foreach (var rend in rendsList)
        {
            // sharedMaterials and SetSliceAmount change the material assets themselves, so every
            // object using them sees the change.
            var mats = rend.sharedMaterials;
            for (int i = 0; i < mats.Length; i++)
            {
                var index = MaterialInArray(mats[i], fromMats);
                if (index >= 0)
                {
                    // toMats is indexed by the match position in fromMats, so it needs at least as
                    // many entries.
                    mats[i] = toMats[index];
                }
            }

            rend.sharedMaterials = mats;
        }

        // The renderer list is dropped after each swap, so the next call scans the hierarchy
        // again.
        ClearRenderers();
    }

    void SetSliceAmount(float value)
    {
        foreach (var material in dissolvingMat)
        {
            material.SetFloat("_SliceAmount",value);
        }
    }

    void FindRenderers()
    {
        if (rendsList != null) return;

        rendsList = new List<Renderer>();

        // With no children, only this object's own renderers are used. Otherwise
        // GetComponentsInChildren collects the children's renderers and this object's own.
        if (transform.childCount == 0)
        {
            var arrayRends = GetComponents<Renderer>();
            rendsList.AddRange(arrayRends);
        }
        else
        {
            var arrayRends = GetComponentsInChildren<Renderer>();
            rendsList.AddRange(arrayRends);
        }
    }

    void ClearRenderers()
    {
        rendsList = null;
    }

    int MaterialInArray(Material mat, Material[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].Equals(mat))
                return i;
        }

        return -1;
    }

}
