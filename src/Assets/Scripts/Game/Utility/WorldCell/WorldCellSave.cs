using System.Collections.Generic;
using UnityEngine;

namespace BelnoFen.Game.Utility.WorldCell
{
    public class WorldCellSave : MonoBehaviour
    {
        public Transform vPointLD;
        public Transform vPointRU;
        public int CELL_SIZE = 300;

        [ContextMenu("Save World Item Position from Group")]
        public void SaveWorldPosition()
        {
            string path = WorldToCellPointCollection.GetPath();
            Debug.Log("Save Start");

            WorldToCellPointCollection wp = new WorldToCellPointCollection();

            var static_temp = GetStaticObjectTemplate();
            var unique_temp = GetUniqueObjectsTemplate();
            var animal_temp = GetAnimalObjectsTemplate();

            Debug.Log("StaticObjects " + static_temp.Count);
            Debug.Log("UniqueObjects " + unique_temp.Count);
            Debug.Log("AnimalObjects " + animal_temp.Count);

            WorldToCellPointCollection.CELL_SIZE = CELL_SIZE;
            wp.InitSize(vPointLD.position, vPointRU.position);
            wp.AddStaticObjects(static_temp);
            wp.AddUniqueObjects(unique_temp);
            wp.AddAnimalObjects(animal_temp);

            Debug.Log(wp.cellInfo.Count);
            wp.Save(path);
            Debug.Log("Save End");
        }

        private List<WorldStaticObjectTemplate> GetStaticObjectTemplate()
        {
            List<WorldStaticObjectTemplate> lst = new List<WorldStaticObjectTemplate>();

            WorldGroupeStaticObject[] v = GameObject.FindObjectsOfType<WorldGroupeStaticObject>();
            foreach (var wGroup in v)
            {
                Transform _parent = wGroup.transform;
                int c = _parent.childCount;
                for (int i = c - 1; i >= 0; --i)
                {
                    Transform _obj = _parent.GetChild(i);
                    if (!_obj.gameObject.activeSelf)
                        continue;

                    string _name = _obj.name;
                    Vector3 _pos = _obj.position;
                    Vector3 _scale = _obj.lossyScale;
                    Quaternion _rot = _obj.rotation;

                    lst.Add(new WorldStaticObjectTemplate(
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return lst;
        }

        private List<WorldUniqueObjectTemplate> GetUniqueObjectsTemplate()
        {
            List<WorldUniqueObjectTemplate> lst = new List<WorldUniqueObjectTemplate>();

            WorldGroupeUniqueObject[] v = GameObject.FindObjectsOfType<WorldGroupeUniqueObject>();
            foreach (var wGroup in v)
            {
                Transform _parent = wGroup.transform;
                int c = _parent.childCount;
                for (int i = c - 1; i >= 0; --i)
                {
                    Transform _obj = _parent.GetChild(i);
                    if (!_obj.gameObject.activeSelf)
                        continue;

                    UniqueObject _unique = _obj.GetComponent<UniqueObject>();
                    if (_unique == null)
                        continue;


                    string _name = _obj.name;
                    Vector3 _pos = _obj.position;
                    Vector3 _scale = _obj.lossyScale;
                    Quaternion _rot = _obj.rotation;

                    lst.Add(new WorldUniqueObjectTemplate(_unique.uniqueId,
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return lst;
        }

        private List<WorldUniqueObjectTemplate> GetAnimalObjectsTemplate()
        {
            List<WorldUniqueObjectTemplate> lst = new List<WorldUniqueObjectTemplate>();

            WorldGroupeAnimalObject[] v = GameObject.FindObjectsOfType<WorldGroupeAnimalObject>();
            foreach (var wGroup in v)
            {
                Transform _parent = wGroup.transform;
                int c = _parent.childCount;
                for (int i = c - 1; i >= 0; --i)
                {
                    Transform _obj = _parent.GetChild(i);
                    if (!_obj.gameObject.activeSelf)
                        continue;

                    UniqueObject _unique = _obj.GetComponent<UniqueObject>();
                    if (_unique == null)
                        continue;


                    string _name = _obj.name;
                    Vector3 _pos = _obj.position;
                    Vector3 _scale = _obj.lossyScale;
                    Quaternion _rot = _obj.rotation;

                    lst.Add(new WorldUniqueObjectTemplate(_unique.uniqueId,
                        _name,
                        _pos, _rot, _scale));
                }
            }
            return lst;
        }
    }
}
