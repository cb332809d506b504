/*
 * Serializable grid description and contents, shared by the editor save and the runtime loader.
 * InitSize divides the box between two corners into cellCount steps on each of x and z, and
 * GetCell maps a world position to a grid index. The Add methods file each template under the
 * WorldCellInfo of that index, creating it on first use. Save and Load write and read the whole
 * object with BinaryFormatter, and Load accepts only the types its binder allows. The static
 * CELL_SIZE is not saved; only the computed vDelta reaches the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


namespace BelnoFen.Game.Utility.WorldCell
{
    [System.Serializable]
    public class WorldToCellPointCollection
    {
        [SerializeField] SerializableVector3 vPointLD;
        [SerializeField] SerializableVector3 vPointRU;
        /// <summary>
        /// Size of one cell step on each axis, set by InitSize. GetCell and GetPosition both depend
        /// on it.
        /// </summary>
        [SerializeField] SerializableVector3 vDelta;
        [SerializeField] int cellCount;

        /// <summary>
        /// Only cells that received at least one object appear here, in order of first use.
        /// </summary>
        public List<WorldCellInfo> cellInfo = new List<WorldCellInfo>();

        public void Save(string path)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = new FileStream(path, FileMode.Create))
            {
                bf.Serialize(file, this);
            }
        }
        public static WorldToCellPointCollection Load()
        {
            string path = GetPath();
            // Callers get null, not an exception, when nothing has been saved yet.
            if (!File.Exists(path))
                return null;

            byte[] data = File.ReadAllBytes(path);
            MemoryStream stream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            // Deserialization is limited to the types WorldDataBinder accepts. Any other type
            // stops Load with a SerializationException.
            bf.Binder = new WorldDataBinder();
            stream.Write(data, 0, data.Length);
            stream.Seek(0, SeekOrigin.Begin);
            return (WorldToCellPointCollection)bf.Deserialize(stream);
        }

        public static string GetPath()
        {
            // The file lies under Application.dataPath in an Editor folder, and Save and Load
            // share this path.
            return Application.dataPath + "/Editor/GameData/ItemsPoint.bytes";
        }

        public void InitSize(Vector3 LD, Vector3 RU)
        {
            vPointLD = LD;
            vPointRU = RU;
            // The larger of the x and z spans sets the count, and both axes use that same count of
            // steps, so cells on the shorter axis come out narrower.
            float size = Math.Max(vPointRU.x - vPointLD.x, vPointRU.z - vPointLD.z);
            // Example: a span of 1000 with CELL_SIZE 300 gives 3.33 + 0.5 = 3.83, which rounds to
            // 4 cells, so vDelta.x is 250.
            cellCount = Mathf.RoundToInt(size / CELL_SIZE + 0.5f);

            vDelta.x = (vPointRU.x - vPointLD.x) / cellCount;
            vDelta.y = (vPointRU.y - vPointLD.y) / cellCount;
            vDelta.z = (vPointRU.z - vPointLD.z) / cellCount;
        }

        public void AddStaticObjects(List<WorldStaticObjectTemplate> objs)
        {
            foreach (var item in objs)
            {
                GetWorldCellInfo(item.position).staticObjectListTemplate.Add(item);
            }
        }

        public void AddUniqueObjects(List<WorldUniqueObjectTemplate> objs)
        {
            foreach (var item in objs)
            {
                GetWorldCellInfo(item.position).uniqueObjectListTemplate.Add(item);
            }
        }

        public void AddAnimalObjects(List<WorldUniqueObjectTemplate> objs)
        {
            foreach (var item in objs)
            {
                GetWorldCellInfo(item.position).animalObjectListTemplate.Add(item);
            }
        }

        private WorldCellInfo GetWorldCellInfo(Vector3 itemPos)
        {
            var cellPos = GetCell(itemPos);
            // Cell coordinates hold whole numbers, so a distance under 1 matches only the same
            // cell. The search is linear over all cells created so far.
            WorldCellInfo result = cellInfo.Find(match => (
            (Vector3)match.CellPos - cellPos).magnitude < 1
            );

            if (result != null)
                return result;

            // else
            result = new WorldCellInfo();

            result.CellPos = cellPos;
            // RealPos is the world position of the grid point, and the loader measures distance
            // from it.
            result.RealPos = GetPosition(cellPos);
            cellInfo.Add(result);

            return result;


        }

        public Vector3 GetCell(Vector3 targetPosition)
        {
            // For offsets of zero or more, adding 0.5 before the cast rounds to the nearest index.
            // With vDelta.x 250, an x offset of 400 gives 1.6 + 0.5 = 2.1, so index 2. y is always
            // 0, so height never splits cells.
            int x = (int)((targetPosition.x - vPointLD.x) / vDelta.x + 0.5f);
            int y = 0;
            int z = (int)((targetPosition.z - vPointLD.z) / vDelta.z + 0.5f);

            return new Vector3(x, y, z);
        }

        public UnityEngine.Vector3 GetPosition(Vector3 targetCell)
        {
            Vector3 position;

            // Inverse of GetCell for whole indices, with height set to 0.
            position.x = vPointLD.x + vDelta.x * targetCell.x;
            position.y = 0;
            position.z = vPointLD.z + vDelta.z * targetCell.z;

            return position;
        }

        public List<WorldUniqueObjectTemplate> GetUniqueObject(string tag)
        {
            return null;
        }

        public static int CELL_SIZE = 300;

        /// <summary>
        /// Resolves each type named in the stream and throws for any type outside the allowed set.
        /// </summary>
        private sealed class WorldDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Unexpected type in world data: " + typeName);
                return type;
            }

            /// <summary>
            /// Allows primitives and strings, arrays and Lists whose element type is allowed, and
            /// any type from this assembly or from an assembly whose name starts with
            /// Assembly-CSharp.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type == typeof(string))
                    return true;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    return IsAllowed(type.GetGenericArguments()[0]);
                return type.Assembly == typeof(WorldToCellPointCollection).Assembly
                    || type.Assembly.GetName().Name.StartsWith("Assembly-CSharp");
            }
        }
    }

    [System.Serializable]
    public class WorldCellInfo
    {
        /// <summary>
        /// CellPos holds the whole-number grid index, and RealPos holds the matching world point
        /// with y set to 0.
        /// </summary>
        public SerializableVector3 CellPos;
        public SerializableVector3 RealPos;
        public List<WorldStaticObjectTemplate> staticObjectListTemplate = new List<WorldStaticObjectTemplate>();
        public List<WorldUniqueObjectTemplate> uniqueObjectListTemplate = new List<WorldUniqueObjectTemplate>();
        public List<WorldUniqueObjectTemplate> animalObjectListTemplate = new List<WorldUniqueObjectTemplate>();
    }

    [System.Serializable]
    public class WorldStaticObjectTemplate
    {
        /// <summary>
        /// Prefab name, used as the PullObjects key when the cell loads.
        /// </summary>
        public string name;
        public SerializableVector3 position;
        public SerializableQuaternion rotation;
        public SerializableVector3 scale;
        public WorldStaticObjectTemplate(string name, SerializableVector3 pos, SerializableQuaternion rotat, SerializableVector3 scale)
        {
            this.name = name;
            position = pos;
            rotation = rotat;
            this.scale = scale;
        }
    }

    [System.Serializable]
    public class WorldUniqueObjectTemplate
    {
        /// <summary>
        /// Copied onto the spawned UniqueObject, so it keeps the id it had in the baked scene.
        /// </summary>
        public int uniqueId;
        public string name;
        public SerializableVector3 position;
        public SerializableQuaternion rotation;
        public SerializableVector3 scale;
        public WorldUniqueObjectTemplate(int uniqueId, string name, SerializableVector3 pos, SerializableQuaternion rotat, SerializableVector3 scale)
        {
            this.uniqueId = uniqueId;
            this.name = name;
            position = pos;
            rotation = rotat;
            this.scale = scale;
        }
    }
}
