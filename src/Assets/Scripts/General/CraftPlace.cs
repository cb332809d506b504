using UnityEngine;

// A building the player crafts at (a camp fire...): opens the craft panel with this place's recipes.
public class CraftPlace : MonoBehaviour
{
    // the recipes' craft_place
    public string type;

    public void Open()
    {
        Events.instance.Raise(new EventOpenCraftPlace(type));
    }
}
