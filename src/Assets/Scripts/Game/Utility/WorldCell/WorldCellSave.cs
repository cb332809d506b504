/*
 * Editor-side baking of scene objects into the cell file that is read at runtime.
 * SaveWorldPosition finds every group marker component in the open scene and turns each active
 * child into a template holding its name, world position, rotation and lossy scale. It then sizes
 * the grid from the two corner transforms, sorts the templates into cells and writes the
 * collection to GetPath. The static CELL_SIZE must be set before InitSize, which divides by it.
 * Template names are later used as pool keys, so a child's name must match a prefab that
 * PullObjects can find.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelnoFen.Game.Utility.WorldCell
{
    public class WorldCellSave : MonoBehaviour
    {
        /// <summary>
        /// vPointLD gives the grid origin and vPointRU the opposite corner. InitSize divides the
        /// span between them into cells.
        /// </summary>
        public Transform vPointLD;
        public Transform vPointRU;
        /// <summary>
        /// Copied into the static WorldToCellPointCollection.CELL_SIZE on each save. Only InitSize
        /// uses it, and the file carries the resulting vDelta instead.
        /// </summary>
        public int CELL_SIZE = 300;

        [ContextMenu("Save World Item Position from Group")]
        public void SaveWorldPosition()
        {
            string path = WorldToCellPointCollection.GetPath();
            Debug.Log("Save Start");

            WorldToCellPointCollection collection = new WorldToCellPointCollection();

            var staticTemplates = GetStaticObjectTemplate();
            var uniqueTemplates = GetUniqueObjectsTemplate();
            var animalTemplates = GetAnimalObjectsTemplate();

            Debug.Log("StaticObjects " + staticTemplates.Count);
            Debug.Log("UniqueObjects " + uniqueTemplates.Count);
            Debug.Log("AnimalObjects " + animalTemplates.Count);

            // Must come before InitSize, which computes the cell count from this value.
            WorldToCellPointCollection.CELL_SIZE = CELL_SIZE;
            collection.InitSize(vPointLD.position, vPointRU.position);
            collection.AddStaticObjects(staticTemplates);
            collection.AddUniqueObjects(uniqueTemplates);
            collection.AddAnimalObjects(animalTemplates);

            // Number of non-empty cells, since a cell is created only when some object falls into
            // it.
            Debug.Log(collection.cellInfo.Count);
            collection.Save(path);
            Debug.Log("Save End");
        }

        private List<WorldStaticObjectTemplate> GetStaticObjectTemplate()
        {
            List<WorldStaticObjectTemplate> templates = new List<WorldStaticObjectTemplate>();

            WorldGroupeStaticObject[] groups = GameObject.FindObjectsOfType<WorldGroupeStaticObject>();
            foreach (var wGroup in groups)
            {
                Transform _parent = wGroup.transform;
                // Children are read from the last index down, so the templates of one group end up
                // in reverse hierarchy order.
                for (int i = _parent.childCount - 1; i >= 0; --i)
                {
                    Transform child = _parent.GetChild(i);
                    // activeSelf checks only the child's own flag, so an active child under an
                    // inactive group is still recorded.
                    if (!child.gameObject.activeSelf)
                        continue;

                    string _name = child.name;
                    Vector3 _pos = child.position;
                    // lossyScale is the world scale. WorldCell writes it back as localScale.
                    Vector3 _scale = child.lossyScale;
                    Quaternion _rot = child.rotation;

                    templates.Add(new WorldStaticObjectTemplate(
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return templates;
        }

        private List<WorldUniqueObjectTemplate> GetUniqueObjectsTemplate()
        {
            List<WorldUniqueObjectTemplate> templates = new List<WorldUniqueObjectTemplate>();

            WorldGroupeUniqueObject[] groups = GameObject.FindObjectsOfType<WorldGroupeUniqueObject>();
            foreach (var wGroup in groups)
            {
                Transform _parent = wGroup.transform;
                for (int i = _parent.childCount - 1; i >= 0; --i)
                {
                    Transform child = _parent.GetChild(i);
                    if (!child.gameObject.activeSelf)
                        continue;

                    UniqueObject _unique = child.GetComponent<UniqueObject>();
                    // Children without a UniqueObject are skipped, because the template needs its
                    // uniqueId.
                    if (_unique == null)
                        continue;


                    string _name = child.name;
                    Vector3 _pos = child.position;
                    Vector3 _scale = child.lossyScale;
                    Quaternion _rot = child.rotation;

                    templates.Add(new WorldUniqueObjectTemplate(_unique.uniqueId,
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return templates;
        }

        private List<WorldUniqueObjectTemplate> GetAnimalObjectsTemplate()
        {
            List<WorldUniqueObjectTemplate> templates = new List<WorldUniqueObjectTemplate>();

            // Animals use the same template type as unique objects. They differ only in which
            // group component marks their parent.
            WorldGroupeAnimalObject[] groups = GameObject.FindObjectsOfType<WorldGroupeAnimalObject>();
            foreach (var wGroup in groups)
            {
                Transform _parent = wGroup.transform;
                for (int i = _parent.childCount - 1; i >= 0; --i)
                {
                    Transform child = _parent.GetChild(i);
                    if (!child.gameObject.activeSelf)
                        continue;

                    UniqueObject _unique = child.GetComponent<UniqueObject>();
                    if (_unique == null)
                        continue;


                    string _name = child.name;
                    Vector3 _pos = child.position;
                    Vector3 _scale = child.lossyScale;
                    Quaternion _rot = child.rotation;

                    templates.Add(new WorldUniqueObjectTemplate(_unique.uniqueId,
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return templates;
        }
    }
}
