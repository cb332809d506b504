using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the player's containers keyed by container id. Each container is limited to MAX_SIZE item
/// entries (stacks), and CheckAdd counts against that limit.
/// </summary>
public class PlayerChestManager
{
    public static int MAX_SIZE = 10;

    public Dictionary<int, DropBox> boxs = new Dictionary<int, DropBox>();

    #region Load or Save

    public PlayerChestManager()
    {
    }

    public void Load()
    {
        // Raises DropItem once per stored container, so listeners can place every saved container.
        foreach (var id in boxs.Keys)
        {
            WorldEvents.DropItem(boxs[id]);
        }
    }
    /// <summary>
    /// Устанавливает содержимое контейнера
    /// </summary>
    /// <param name="id"></param>
    /// <param name="items"></param>
    public void Set(int id, List<SavePlayerItems> items)
    {
        DropBox db;

        // The container's list is replaced with the entries of items. The entry objects themselves
        // are shared with the caller's list.
        if (boxs.ContainsKey(id))
        {
            db = boxs[id];
            db.items.Clear();
            db.items.AddRange(items);
        }
        else
        {
            db = new DropBox();
            db.id = id;
            db.items.AddRange(items);

            boxs.Add(db.id, db);
        }




    }

    /// <summary>
    /// Runs the same stacking as Add without changing anything, and reports whether the result
    /// would fit. Get creates an empty container if id is unknown. Example: max_stack 20, one stack
    /// of 15, adding 30 gives 5 into that stack and 25 left, which needs 2 new stacks (20 and 5).
    /// </summary>
    public bool CheckAdd(int id, SavePlayerItems item)
    {
        var db = Get(id);

        int delta_count = item.itemCount;


        ItemTemplate template = ParseObjects.instance.items.GetTemplate(item.itemTemplateId);

        //пытаемся заполнить существующие стаки в контейнере
        foreach (var dbItem in db.items)
        {
            if (dbItem.itemTemplateId == item.itemTemplateId && dbItem.itemCount < template.max_stack)
            {
                //какаято часть добавится в существующие контейнеры
                int add = Mathf.Min(delta_count, template.max_stack - dbItem.itemCount);//сколько можно добавить предмета в контейнер

                delta_count -= add;//минус этот предмет

                if (delta_count <= 0)//если предметов нет , то выходим
                {

                    break;
                }
            }
        }
        int new_player_item = 0;

        //заполняем пустые данные колличеством стака
        while (delta_count > 0)
        {
            int add = Mathf.Min(delta_count, template.max_stack);//макисмальный колличество что можно добавить в стак
            delta_count -= add;

            new_player_item++;

        }



        //поулчаем необходимый размер
        int all_size = db.items.Count + new_player_item;

        // Fits only if the existing entries plus the new stacks stay within MAX_SIZE.
        if (all_size <= MAX_SIZE)
            return true;
        return false;
    }

    /// <summary>
    /// Добавление предмета в контейнер
    /// </summary>
    /// <param name="id"></param>
    /// <param name="item"></param>
    public void Add(int id, SavePlayerItems item)
    {
        // Add does not check MAX_SIZE itself; CheckAdd does that count. The passed item is
        // consumed: its itemCount ends at 0.
        var db = Get(id);

        ItemTemplate template = ParseObjects.instance.items.GetTemplate(item.itemTemplateId);

        var searchedItems = db.items.FindAll(r => r.itemTemplateId == item.itemTemplateId);
        // Sorted by count, largest first, so the fullest stacks are topped up first.
        searchedItems.Sort((v1, v2) => v2.itemCount.CompareTo(v1.itemCount));

        //пытаемся заполнить всё что есть по объекту
        foreach (var dbItem in searchedItems)
        {
            if (dbItem.itemCount < template.max_stack)
            {
                //какаято часть добавится в существующие контейнеры
                int add = Mathf.Min(item.itemCount, template.max_stack - dbItem.itemCount);//сколько можно добавить предмета в контейнер
                Debug.Log(add);
                dbItem.itemCount += add;
                item.itemCount -= add;

                if (item.itemCount <= 0)//если предметов нет , то выходим
                {

                    break;
                }
            }
        }

        //заполняем пустые данные колличеством стака
        while (item.itemCount > 0)
        {
            int add = Mathf.Min(item.itemCount, template.max_stack);//макисмальный колличество что можно добавить в стак
            item.itemCount -= add;
            db.items.Add(new SavePlayerItems(item, add));
        }


    }

    /// <summary>
    /// Удоление предмета из контейнера
    /// </summary>
    /// <param name="id"></param>
    /// <param name="item"></param>
    public void Delete(int id, SavePlayerItems item)
    {
        var db = Get(id);

        // Removes the first matching entry. An item that is not in the container leaves it
        // unchanged.
        db.items.Remove(item);
    }

    #endregion

    #region Get info

    /// <summary>
    /// Получение информации об коионтейнере
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DropBox Get(int id)
    {
        // A read with an unknown id creates and registers an empty container, so boxs grows on
        // lookups.
        if (boxs.ContainsKey(id))
        {
            return boxs[id];
        }
        else
        {
            var db = new DropBox();
            db.id = id;

            db.items.Clear();

            boxs.Add(db.id, db);

            return db;
        }


    }

    public int GetItemsCount(int id)
    {
        DropBox db;
        // Unlike Get, an unknown id returns 0 and creates nothing.
        if (!boxs.TryGetValue(id, out db))
        {
            return 0;
        }
        return db.items.Count;
    }

    #endregion

}
