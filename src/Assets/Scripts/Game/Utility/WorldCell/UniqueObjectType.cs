/// <summary>
/// Two kinds of unique world object: a plain unique one or an animal.
/// </summary>
public enum UniqueObjectType
{
    Unique,
    Animal
}
