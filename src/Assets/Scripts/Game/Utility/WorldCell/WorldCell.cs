/*
 * Holds the runtime state of one grid cell: the saved object templates in info and the live
 * instances spawned from them in three categories, static, unique and animal. WorldToCellLoad
 * drives it, running a Load coroutine when the cell comes within range and calling the matching
 * DestroyPrefab method when the cell moves out of range. Each Load first releases its category if
 * it is already loaded, so reloading does not duplicate objects. Instances come from the
 * PullObjects pool by template name and go back to it. The unique and animal lists are announced
 * through WorldEvents.UpdateWorldCell, with true after loading and false before release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelnoFen.Game.Utility.WorldCell
{
    [System.Serializable]
    public class WorldCell
    {
        public WorldCellInfo info;

        /// <summary>
        /// Per-category loaded flags. LoadCell reads them to choose between queuing a load and
        /// releasing, and each Load sets its flag before spawning.
        /// </summary>
        public bool staticIsLoad;
        public bool uniqueIsLoad;
        public bool animalIsLoad;

        /// <summary>
        /// Every spawned instance is reparented under this transform. WorldToCellLoad assigns it
        /// when it creates the cell.
        /// </summary>
        public Transform parent;
        /// <summary>
        /// Distance from the target, computed by WorldToCellLoad.LoadCell. The load queue is sorted
        /// on this value.
        /// </summary>
        public float curDist;

        public List<GameObject> staticObjectChild = new List<GameObject>();
        public List<UniqueObject> uniqueObjectChild = new List<UniqueObject>();
        public List<UniqueObject> animalObjectChild = new List<UniqueObject>();

        public IEnumerator LoadWorldStatic()
        {
            if (staticIsLoad)
            {
                DestroyPrefabStatic();
            }
            // Set before the loop, so the flag is already true even if no template yields an
            // instance.
            staticIsLoad = true;
            foreach (var worldObj in info.staticObjectListTemplate)
            {
                // Get returns null when no prefab of that name could be found. That template is
                // skipped and the rest still load.
                var pooled = PullObjects.Get(worldObj.name);
                if (pooled == null) 
                    continue;

                pooled.transform.position = worldObj.position;
                pooled.transform.rotation = worldObj.rotation;
                pooled.transform.localScale = worldObj.scale;
                pooled.transform.parent = parent;
                // The pool hands out only inactive objects, so activating this one marks it as
                // taken.
                pooled.SetActive(true);

                staticObjectChild.Add(pooled);
            }
            // All spawning happens in the first step. The single yield only lets the loader's
            // queue move on.
            yield return null;
        }

        public IEnumerator LoadWorldUnique()
        {
            if (uniqueIsLoad)
            {
                DestroyPrefabUnique();
            }
            uniqueIsLoad = true;
            foreach (var worldObj in info.uniqueObjectListTemplate)
            {
                var pooled = PullObjects.Get(worldObj.name);
                if (pooled == null) 
                    continue;

                pooled.transform.position = worldObj.position;
                pooled.transform.rotation = worldObj.rotation;
                pooled.transform.localScale = worldObj.scale;
                pooled.transform.parent = parent;

                // The prefab must carry a UniqueObject, whose id is copied from the template
                // before Show.
                UniqueObject _uniqueObj = pooled.GetComponent<UniqueObject>();
                _uniqueObj.uniqueId = worldObj.uniqueId;
                _uniqueObj.Show();

                uniqueObjectChild.Add(_uniqueObj);
            }
            // Listeners get the whole list once, after every instance has been placed.
            WorldEvents.UpdateWorldCell(uniqueObjectChild, UniqueObjectType.Unique, true);

            yield return null;
        }

        public IEnumerator LoadWorldAnimal()
        {
            if (animalIsLoad)
            {
                DestroyPrefabAnimal();
            }
            animalIsLoad = true;
            foreach (var worldObj in info.animalObjectListTemplate)
            {
                var pooled = PullObjects.Get(worldObj.name);
                if (pooled == null)
                    continue;

                pooled.transform.position = worldObj.position;
                pooled.transform.rotation = worldObj.rotation;
                pooled.transform.localScale = worldObj.scale;
                pooled.transform.parent = parent;

                // Animals also need an AnimalComponentManager, and SetNPC is called on it before
                // the object is shown.
                pooled.GetComponent<AnimalComponentManager>().SetNPC();
                UniqueObject _uniqueObj = pooled.GetComponent<UniqueObject>();
                _uniqueObj.uniqueId = worldObj.uniqueId;
                _uniqueObj.Show();

                animalObjectChild.Add(_uniqueObj);
            }
            WorldEvents.UpdateWorldCell(animalObjectChild, UniqueObjectType.Animal, true);

            yield return null;
        }

        public void DestroyPrefabStatic()
        {
            staticIsLoad = false;
            // Walks backwards so that RemoveAt at the end never shifts the indices still to visit.
            for (int i = staticObjectChild.Count; i > 0; --i)
            {
                PullObjects.Return(staticObjectChild[i - 1]);
                staticObjectChild.RemoveAt(i - 1);
            }
            staticObjectChild.Clear();
        }

        public void DestroyPrefabUnique()
        {
            uniqueIsLoad = false;
            // Listeners are told before the objects are hidden and returned, while the list still
            // holds them.
            WorldEvents.UpdateWorldCell(uniqueObjectChild, UniqueObjectType.Unique, false);
            for (int i = uniqueObjectChild.Count; i > 0; --i)
            {
                uniqueObjectChild[i - 1].Hide();
                PullObjects.Return(uniqueObjectChild[i - 1].gameObject);
                uniqueObjectChild.RemoveAt(i - 1);
            }
            uniqueObjectChild.Clear();
        }

        public void DestroyPrefabAnimal()
        {
            animalIsLoad = false;
            WorldEvents.UpdateWorldCell(animalObjectChild, UniqueObjectType.Animal, false);
            for (int i = animalObjectChild.Count; i > 0; --i)
            {
                // An animal may already be gone, since Unity compares destroyed objects equal to
                // null. Only live ones are handed back.
                if (animalObjectChild[i - 1] != null && animalObjectChild[i - 1].gameObject != null)
                {

                    // Passing true destroys the instance and drops it from the pool instead of
                    // keeping it for reuse.
                    PullObjects.Return(animalObjectChild[i - 1].gameObject, true);
                }
                animalObjectChild.RemoveAt(i - 1);
            }
            animalObjectChild.Clear();
        }
    }
}
