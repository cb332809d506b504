// hp: a hit takes the damage off the resource; count: a hit takes one.
public enum ResourcesTypeHP
{
	hp,
	count
}
