/*
 * Places the player arrow, bed marker and grave marker on a map by scaling world X/Z positions
 * into map coordinates, and scales the map content from a zoom slider. Each OnEnable refreshes the
 * markers and the player position, so they reflect the state at the moment the map is shown. A
 * zero world position hides the matching marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMap : MonoBehaviour
{
    public RectTransform MapPlayer;
    public RectTransform Grave;
    public RectTransform Bed;
    public RectTransform Content;
    public Slider Zoom;

    private float mapLenght = 335f;
    private float realLength = 9300f;
    private float mapToReal;
    private float mapScale = 1f;
    private bool isInit = false;

    /// <summary>
    /// Runs only on the first enable and reads the initial zoom from the slider's value.
    /// </summary>
    void Init()
    {
        if (isInit)
            return;

        isInit = true;

        // 335/9300 ≈ 0.036 map units per world unit.
        mapToReal = mapLenght/realLength;
        mapScale = Zoom.value;

        Content.localScale = Vector2.one * mapScale;
    }

    void OnEnable()
    {

        Init();

        // A bed position equal to Vector3.zero is treated as no bed and hides the marker.
        if (MyPlayer.instance.bedPosition != Vector3.zero)
        {
            SetBedOn(MyPlayer.instance.bedPosition);
        }
        else
            SetBedOff();

        if (MyPlayer.instance.diePosition != Vector3.zero)
        {
            SetGraveOn(MyPlayer.instance.diePosition);
        }
        else
            SetGraveOff();

        UpdatePlayerPos();
    }

    void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }

    void UpdatePlayerPos()
    {
        Transform trans = SceneIsland.instance.player;
        Vector2 posInMap = realToMap(trans.position);
        MapPlayer.anchoredPosition = posInMap;
        // Unity yaw turns clockwise seen from above while a UI z-rotation turns counter-clockwise,
        // so 360 − yaw turns the arrow the same way the player faces.
        MapPlayer.localEulerAngles = new Vector3(0, 0, 360f - trans.eulerAngles.y);
    }

    void SetBedOn(Vector3 BedPosition)
    {
        Bed.gameObject.SetActive(true);
        Bed.anchoredPosition = realToMap(BedPosition);
    }

    void SetBedOff()
    {
        Bed.gameObject.SetActive(false);
        Bed.anchoredPosition = Vector2.zero;
    }

    void SetGraveOn(Vector3 deadPlayerPosition)
    {
        Grave.gameObject.SetActive(true);
        Grave.anchoredPosition = realToMap(deadPlayerPosition);
    }

    void SetGraveOff()
    {
        Grave.gameObject.SetActive(false);
        Grave.anchoredPosition = Vector2.zero;
    }

    public void ZoomValueChange()
    {
        mapScale = Zoom.value;
        Content.localScale = Vector2.one * mapScale;
    }

    /// <summary>
    /// Both axes are negated before scaling: world (1000, y, 2000) maps to about (−36.0, −72.0).
    /// Height is ignored.
    /// </summary>
    private Vector2 realToMap(Vector3 realPosition)
    {
        return (new Vector2(-realPosition.x, -realPosition.z) * mapToReal);
    }
}
