/*
 * Resets an inventory filter Toggle to its byDefaultOn state whenever the object is enabled, and
 * switches the filter icon between an enabled and a disabled sprite through two public methods
 * that change nothing else.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInventoryFilterToggle : MonoBehaviour
{

    public Image filterImage;

    public Sprite disabledFilterSprite;

    public Sprite enabledFilterSprite;

    public Toggle toggle;

    public bool byDefaultOn;

    private void OnEnable()
    {
        toggle.isOn = byDefaultOn;
    }

    public void EnableFilerImage()
    {
        filterImage.sprite = enabledFilterSprite;
    }

    public void DisableFilerImage()
    {
        filterImage.sprite = disabledFilterSprite;
    }
}
