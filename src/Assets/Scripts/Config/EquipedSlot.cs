// Inventory (no slot) comes first: an item without a slot attribute is not equipped.
public enum EquipedSlot
{
    Inventory,
    Head,
    Head2,
    Body,
    HightLeg,
    BottomLeg,
    LeftArm,
    RightArm,
    BothArm,
    Quiver
}
