// What a quest objective counts: template_name is an item, a resource, an animal or a building.
public enum QuestsType
{
    Craft,
    Gather,
    Hunt,
    Build,
    Tame
}
