/*
 * Shows the current ancillary currency balance each time the cell is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInventoryAncillaryItem : MonoBehaviour
{
    public Text Amout;

    private void OnEnable()
    {
        Amout.text = Balance.Get(Currency.ANCILLARY).ToString();
    }
}
