using Survival.Building;
using UnityEngine;
using UnityEngine.EventSystems;

// Puts buildings into the world. In build mode the chosen building stands as a ghost before the player and goes with him
// (type Move), or stays where the screen was tapped (type Point); Build turns the ghost into a building of the player, Remove
// takes back the building the tap picked.
public class BuildScript : MonoBehaviour
{
    private enum BuildType
    {
        Move,
        Point
    }

    private const float DISTANCE = 6f;
    private const int ROTATE_STEP = 45;

    private BuildType buildType = BuildType.Move;
    private ItemTemplate item;
    private GameObject ghost;
    private int heading;
    private int clickObjectId;

    // a building of the save or a new one: its pooled object placed and numbered
    public BuildBlock BuildingSpawn(BuildingTemplate template, Transform parent)
    {
        ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(template.buildingId);
        if (itemTemplate == null)
            return null;

        GameObject buildingObject = PullObjects.Get(itemTemplate.itemName);
        if (buildingObject == null)
            return null;

        buildingObject.transform.parent = parent;
        buildingObject.transform.position = template.pos;
        buildingObject.transform.rotation = Quaternion.Euler(0f, template.heading, 0f);

        BuildBlock block = buildingObject.GetComponent<BuildBlock>();
        if (block == null)
            block = buildingObject.AddComponent<BuildBlock>();
        block.uniqueId = template.buildingUniqueId;
        block.typeId = template.buildingId;

        buildingObject.SetActive(true);
        return block;
    }

    public void StartBuild(ItemTemplate item)
    {
        StopBuild();
        this.item = item;
        ghost = PullObjects.Get(item.itemName);
        if (ghost == null)
            return;
        ghost.SetActive(true);
        SetBuildTypeMove();
    }

    public void StopBuild()
    {
        if (ghost != null)
        {
            PullObjects.Return(ghost);
            ghost = null;
        }
        item = null;
    }

    public void SetBuildTypeMove()
    {
        buildType = BuildType.Move;
        clickObjectId = 0;
        UpdateGhost();
    }

    public void Rotate()
    {
        heading = (heading + ROTATE_STEP) % 360;
        UpdateGhost();
    }

    // the ghost goes back to the pool first, so that the new building takes its object
    public bool Build()
    {
        if (ghost == null || item == null)
            return false;

        Vector3 pos = ghost.transform.position;
        int buildingId = item.itemId;
        int objectId = clickObjectId;
        StopBuild();
        MyPlayer.instance.BuildingSpawn(buildingId, objectId, pos, heading);
        return true;
    }

    // the player's building that the last tap in build mode picked goes back into the bag
    public void Remove()
    {
        if (clickObjectId == 0)
            return;
        MyPlayer.instance.BuildingDespawn(clickObjectId);
        SetBuildTypeMove();
    }

    // a tap on the screen in build mode: the ghost stands at the tapped point (on a building, it is that building's child)
    public void OnPointerDown(PointerEventData eventData)
    {
        if (ghost == null)
            return;

        Ray ray = Camera.main.ScreenPointToRay(eventData.position);
        RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity, Physics.DefaultRaycastLayers);
        bool found = false;
        RaycastHit nearest = default(RaycastHit);
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform == null || IsPartOf(hit.transform, ghost.transform))
                continue;
            if (!found || hit.distance < nearest.distance)
            {
                nearest = hit;
                found = true;
            }
        }
        if (!found)
            return;

        buildType = BuildType.Point;
        clickObjectId = 0;
        for (Transform t = nearest.transform; t != null; t = t.parent)
        {
            BuildBlock block = t.GetComponent<BuildBlock>();
            if (block != null)
            {
                clickObjectId = block.uniqueId;
                break;
            }
        }
        ghost.transform.position = nearest.point;
        UpdateGhost();
    }

    void Update()
    {
        if (ghost != null && buildType == BuildType.Move)
        {
            UpdateGhost();
        }
    }

    private void UpdateGhost()
    {
        if (ghost == null)
            return;
        if (buildType == BuildType.Move)
        {
            Transform player = SceneIsland.instance.player;
            ghost.transform.position = player.position + player.forward * DISTANCE;
        }
        ghost.transform.rotation = Quaternion.Euler(0f, heading, 0f);
    }

    private static bool IsPartOf(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
        {
            if (t == root)
                return true;
        }
        return false;
    }
}
