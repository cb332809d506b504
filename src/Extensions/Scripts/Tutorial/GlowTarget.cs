/*
 * UI targets of the tutorial, numbered 0 to 6.
 */
namespace Survival.Interface.Game.Tutorial
{
    public enum GlowTarget
    {
        TabOptionSlot,
        InventoryButton,
        InventorySlot,
        AxeSlot,
        Apple,
        Rope,
        InventoryMenu
    }
}
