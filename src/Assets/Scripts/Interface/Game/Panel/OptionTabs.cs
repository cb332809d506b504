// The index of the tab's toggle in PanelOption.toggleGroup.
public enum OptionTabs
{
    Player = 0,
    Bag = 1,
    Craft = 2,
    Task = 3,
    Shop = 4,
    Map = 5,
    Settings = 6,
    Pet = 7
}
