// Сlub is written with the Cyrillic С, as the inventory filter and the item data name it.
public enum WeaponType
{
    None,
    Hand,
    Axe,
    Pick,
    Sword,
    Bow,
    Сlub,
    Resource,
    Armor,
    Helmet,
    Pants,
    Boots,
    Food,
    Egg,
    Special,
    Decor,
    BuildingsWood,
    BuildingsStone,
    BuildingsInterior,
    BuildingsOther
}
