/// <summary>
/// Shop template categories; None is value zero, so an unset field holds it.
/// </summary>
public enum ShopTemplateCategory
{
    None,
    Item,
    Pet,
    CrystalEgg,
    Gold,
    Ancillary
}
