/*
 * Serializable class with no members.
 */
using System;

[Serializable]
public class ChestInteract
{
}
