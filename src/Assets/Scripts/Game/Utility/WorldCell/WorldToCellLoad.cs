/*
 * Streams the baked world around a moving target at runtime. The collection loaded from the cell
 * file becomes one WorldCell per cell. UpdateCells measures each cell against the target: cells
 * beyond their destroy distance are released at once, and cells within load distance are queued. A
 * single coroutine then loads the queue nearest first, one item per physics step. Distances come
 * from the camera distance in UpdateCameraDistance, scaled per category by the range sliders, and
 * a once-per-second timer reruns UpdateCells only when the target enters a different cell.
 * worldPoint and dictResourcesCell must be set before Start, which runs the first update.
 */
using System.Collections;
using System.Collections.Generic;
using BelnoFen.Utility;
using UnityEngine;

namespace BelnoFen.Game.Utility.WorldCell
{

    public class WorldToCellLoad : MonoBehaviour
    {
        public bool isInit;
        public Transform WorldObject;
        public Transform TargetPoint;
        /// <summary>
        /// One WorldCell per saved cell, indexed like worldPoint.cellInfo. Entries stay null until
        /// GetWorldObject creates them.
        /// </summary>
        public WorldCell[] dictResourcesCell;
        public WorldToCellPointCollection worldPoint;

        private float cameraDistance;
        /// <summary>
        /// Fraction of the camera-derived distances used for each category. A value of 1 keeps the
        /// full distance.
        /// </summary>
        [Range(0, 1)]
        public float range_Static = 1;
        /// <summary>
        /// These are defaults only. UpdateCameraDistance overwrites them with squared values before
        /// any comparison.
        /// </summary>
        private float distLoad_Static = 750f;
        private float distDestroy_Static = 875f;

        [Range(0, 1)]
        public float range_Unique = 1;
        private float distLoad_Unique = 750f;
        private float distDestroy_Unique = 875f;

        [Range(0, 1)]
        public float range_Animal = 1;
        private float distLoad_Animal = 750f;
        private float distDestroy_Animal = 875f;

        void Start()
        {
            UpdateCameraDistance();
            // Starts the cell-change check one second after Start and repeats it every second.
            InvokeRepeating("UpdateCellsFromTimerRepeating", 1, 1);
        }

        [ContextMenu("Find Crab")]
        private void FindCrab()
        {
            foreach (var item in dictResourcesCell)
                foreach (var iCell in item.info.animalObjectListTemplate)
                {

                }
        }

        [ContextMenu("Load from file")]
        void WorldCellLoad()
        {
            Debug.Log("World Load from file");
            // Load returns null when the file does not exist.
            worldPoint = WorldToCellPointCollection.Load();
            dictResourcesCell = null;
            dictResourcesCell = new WorldCell[worldPoint.cellInfo.Count];
            PointLoadObjects();
            // The infos now live in the cells. GetCell keeps working without them because it needs
            // only the stored corner and step.
            worldPoint.cellInfo = null;
            isInit = true;
        }

        private void PointLoadObjects()
        {
            int count = worldPoint.cellInfo.Count;
            for (int i = 0; i < count; ++i)
            {
                GetWorldObject(i).info = worldPoint.cellInfo[i];
            }
        }

        private WorldCell GetWorldObject(int id)
        {
            if (dictResourcesCell[id] != null)
                return dictResourcesCell[id];
            dictResourcesCell[id] = new WorldCell();
            dictResourcesCell[id].parent = WorldObject;

            return dictResourcesCell[id];
        }

        #region update Cell
        #region Fileds
        /// <summary>
        /// Working values of UpdateCameraDistance, which end up squared.
        /// </summary>
        float distLoad = 750f;
        float distDestroy = 875f;
        #endregion
        public void UpdateCameraDistance()
        {
            cameraDistance = MyGameManager.cameraDistance;
            // Example: cameraDistance 100 gives distLoad 250 and distDestroy 375. With
            // range_Static at 0.5 the static pair becomes 125 and 187.5, unless MinCameraDistance
            // is larger, and squaring gives 15625 and 35156.25. The gap between the load and
            // destroy distances keeps a cell near the edge from loading and unloading on every
            // update.
            distLoad = cameraDistance * 2.5f;
            distDestroy = distLoad * 1.5f;

            distLoad_Static = Mathf.Max(MyGameManager.MinCameraDistance, distLoad * range_Static);
            distDestroy_Static = Mathf.Max(MyGameManager.MinCameraDistance, distDestroy * range_Static);
            distLoad_Unique = Mathf.Max(MyGameManager.MinCameraDistance, distLoad * range_Unique);
            distDestroy_Unique = Mathf.Max(MyGameManager.MinCameraDistance, distDestroy * range_Unique);
            distLoad_Animal = Mathf.Max(MyGameManager.MinCameraDistance, distLoad * range_Animal);
            distDestroy_Animal = Mathf.Max(MyGameManager.MinCameraDistance, distDestroy * range_Animal);

            // All thresholds are squared here, so LoadCell compares curDist against squared
            // distances.
            distLoad *= distLoad;
            distDestroy *= distDestroy;
            distLoad_Static *= distLoad_Static;
            distDestroy_Static *= distDestroy_Static;
            distLoad_Unique *= distLoad_Unique;
            distDestroy_Unique *= distDestroy_Unique;
            distLoad_Animal *= distLoad_Animal;
            distDestroy_Animal *= distDestroy_Animal;
            // The thresholds have changed, so every cell is reclassified at once.
            UpdateCells();
        }

        #region LoadFunction
        public void UpdateCells()
        {
            // Any running load is abandoned, and the queue is rebuilt from scratch against the new
            // position.
            if (LoadPrefabCorutine != null)
            {
                StopCoroutine(LoadPrefabCorutine);
                LoadPrefabCorutine = null;
            }
            IsLoading = false;

            TargetPosition = TargetPoint.position;
            // Remembered so the timer can tell when the target crosses into another cell.
            TargetPointLastCell = worldPoint.GetCell(TargetPosition);
            ItemToLoad.Clear();

            int _countCell = dictResourcesCell.Length;
            for (int i = 0; i < _countCell; i++)
            {
                LoadCell(dictResourcesCell[i]);
            }

            // Releases have already happened inside LoadCell, so only loads wait for the
            // coroutine.
            if (ItemToLoad.Count > 0)
            {
                LoadPrefabCorutine = StartCoroutine(LoadPrefab());
            }
        }
        /// <summary>
        /// Classifies one cell in each category independently. It queues a load when the category
        /// is not loaded and within load distance, and releases at once when it is loaded and at or
        /// beyond destroy distance. In between, it leaves the category alone.
        /// </summary>
        private void LoadCell(WorldCell cell)
        {
            if (cell == null)
                return;
            // Measured on x and z only, from the cell's grid point.
            cell.curDist = MyUtils.getDistanceXZ(cell.info.RealPos, TargetPosition);

            //////////////////////////////////////////////
            //                Static Item
            //////////////////////////////////////////////

            // - Load                                       
            if (!cell.staticIsLoad                          // not Loaded
                && cell.curDist <= distLoad_Static)         // render dist
            {
                ItemToLoadAdd(cell, CellAction.LOAD_STATIC);
            }
            else if (cell.staticIsLoad                      // loaded
                && cell.curDist >= distDestroy_Static)        // destroy dist
            {
                cell.DestroyPrefabStatic();
            }

            //////////////////////////////////////////////
            //                Unique Item
            //////////////////////////////////////////////

            // - Load                                       
            if (!cell.uniqueIsLoad                          // not Loaded
                && cell.curDist <= distLoad_Unique)         // render dist
            {
                ItemToLoadAdd(cell, CellAction.LOAD_UNIQUE);
            }
            else if (cell.uniqueIsLoad                      // loaded
                && cell.curDist >= distDestroy_Unique)      // destroy dist
            {
                cell.DestroyPrefabUnique();
            }

            //////////////////////////////////////////////
            //                Animal Item
            //////////////////////////////////////////////

            // - Load
            if (!cell.animalIsLoad                          // not Loaded
                && cell.curDist <= distLoad_Animal)         // render dist
            {
                ItemToLoadAdd(cell, CellAction.LOAD_ANIMAL);
            }
            else if (cell.animalIsLoad                      // loaded
                && cell.curDist >= distDestroy_Animal)      // destroy dist
            {
                cell.DestroyPrefabAnimal();
            }
        }
        private void ItemToLoadAdd(WorldCell cell, CellAction action)
        {
            ItemToLoad.Add(new LoadingCell(cell, action));
            // Sorted by descending distance after each add, so the nearest cell sits at the end.
            // With distances 9, 4 and 1 the list reads 9, 4, 1, and the 1 is loaded first.
            ItemToLoad.Sort((v1, v2) => v2.cell.curDist.CompareTo(v1.cell.curDist));
        }
        private IEnumerator LoadPrefab()
        {
            IsLoading = true;
            while (ItemToLoad.Count > 0)
            {
                // Handling one item per physics step spreads the spawning over several frames.
                yield return new WaitForFixedUpdate();
                // get last cell that contain min distance
                var i = ItemToLoad.Count - 1;

                IEnumerator action = null;
                switch (ItemToLoad[i].action)
                {
                    case CellAction.LOAD_STATIC:
                        action = ItemToLoad[i].cell.LoadWorldStatic();
                        break;
                    case CellAction.LOAD_UNIQUE:
                        action = ItemToLoad[i].cell.LoadWorldUnique();
                        break;
                    case CellAction.LOAD_ANIMAL:
                        action = ItemToLoad[i].cell.LoadWorldAnimal();
                        break;
                }
                // Unity runs the nested load coroutine to its end before this one continues.
                yield return action;

                // UpdateCells stops this coroutine before it clears the list, so index i still
                // names the item just loaded.
                ItemToLoad.RemoveAt(i);
            }
            IsLoading = false;
        }
        #endregion

        #region Fields
        private bool IsLoading;
        private List<LoadingCell> ItemToLoad = new List<LoadingCell>();
        Coroutine LoadPrefabCorutine;
        private Vector3 TargetPosition;
        private Vector3 TargetPointLastCell;
        #endregion

        void UpdateCellsFromTimerRepeating()
        {
            // Cell coordinates are whole numbers, so any positive distance means the target moved
            // to a different cell.
            Vector3 cur = worldPoint.GetCell(TargetPoint.position);
            if (MyUtils.getDistanceXZ(cur, TargetPointLastCell) > 0)
            {
                UpdateCells();
            }
        }
        #endregion
    }

    /// <summary>
    /// One queued load, naming the cell and which category to load.
    /// </summary>
    public class LoadingCell
    {
        public WorldCell cell;
        public CellAction action;
        public LoadingCell(WorldCell cell, CellAction action)
        {
            this.cell = cell;
            this.action = action;
        }
    }
}
