using System;
using System.Collections.Generic;

[Serializable]
public class DropBox
{
    public int id;
    // where the box lies in the world
    public SerializableVector3 pos;
    public List<SavePlayerItems> items = new List<SavePlayerItems>();
}
