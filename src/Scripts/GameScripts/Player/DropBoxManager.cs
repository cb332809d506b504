/*
 * Keeps the boxes of items that the player drops, keyed by id, and announces each box to the world
 * through WorldEvents.DropItem, both when Add makes it and when Load replays the saved ones. A
 * player-drop event becomes a box at the player's position, or at the origin when no island scene
 * is loaded. CheckDestroy removes a box once it is empty and Clear removes every box, and both
 * raise EventDropItemDestroy for each id they remove.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropBoxManager
{
    public Dictionary<int, DropBox> boxs = new Dictionary<int, DropBox>();

    public DropBoxManager()
    {
        // static listener: a new game makes a new manager, the event goes to the current one
        Events.instance.AddListener<EventPlayerDropItem>(ListenerPlayerDropItem);
    }

    private static void ListenerPlayerDropItem(EventPlayerDropItem arg)
    {
        Vector3 pos = SceneIsland.instance != null ? SceneIsland.instance.player.position : Vector3.zero;
        MyPlayer.instance.dropBox.Add(arg.items, pos);
    }

    // dropped items lie in a new box
    public void Add(List<SavePlayerItems> items, Vector3 pos)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }

        var db = new DropBox();
        db.id = GetNewId();
        db.pos = pos;
        db.items.AddRange(items);
        boxs.Add(db.id, db);

        WorldEvents.DropItem(db);
    }

    public void Load()
    {
        if (boxs == null)
        {
            boxs = new Dictionary<int, DropBox>();
        }

        foreach (var db in boxs.Values)
        {
            WorldEvents.DropItem(db);
        }
    }

    public void Clear()
    {
        // The keys are copied first, so a destroy listener that changes boxs cannot break the
        // loop.
        foreach (var id in new List<int>(boxs.Keys))
        {
            Events.instance.Raise(new EventDropItemDestroy(id));
        }
        boxs.Clear();
    }

    // an emptied box disappears
    public void CheckDestroy(DropBox db)
    {
        if (db == null || db.items.Count > 0)
        {
            return;
        }

        boxs.Remove(db.id);
        Events.instance.Raise(new EventDropItemDestroy(db.id));
    }

    public DropBox Get(int id)
    {
        DropBox db;
        if (boxs.TryGetValue(id, out db))
        {
            return db;
        }

        // A missing id gives a new empty box with that id instead of null. That box is never put
        // into boxs, so CheckDestroy on it only raises the destroy event.
        var empty = new DropBox();
        empty.id = id;
        return empty;
    }

    private int GetNewId()
    {
        // Returns the lowest free id, counting from 1. For example, with ids 1, 2 and 4 taken it
        // returns 3, so ids freed by CheckDestroy are reused.
        int id = 1;
        while (boxs.ContainsKey(id))
        {
            id++;
        }
        return id;
    }
}
