// "none" in the data gives the awards whatever the source.
public enum EssenceSourceEnum
{
    none,
    shop,
    offers,
    dino,
    gold_gacha,
    crystal_gacha
}
