/*
 * Keeps the player's whole game state in one lazily created object for the session. It owns the
 * inventory, stats, skills, bag, pet, tutorial progress, difficulty and the world managers for
 * resources, animals, drop boxes, chests and buildings. Item changes go through AddItem and
 * DeleteItem, which split counts across stacks capped by each template's max_stack and take object
 * ids from a shared pool. Equipment changes end in UpdateStats, which rescales HP, food and oxygen
 * to the new maxima. Gathering, combat, crafting and building combine these parts, log each action
 * to AtomicActionChecker and advance tutorial steps. Save copies the state into a SaveLoad record,
 * and Load restores it and rebuilds the id pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Survival.Interface.Game;
using Survival.Interface.Game.Shop;
using Survival.Interface.Game.Tutorial;
using Survival.Interface;
using Survival.Obritra;

/// <summary>
/// The constructor is private, so objects come only from the instance property or NewGame. All
/// state is instance data, so replacing _instance drops the previous session's inventory, stats and
/// managers together.
/// </summary>
public class MyPlayer {
    /// <summary>
    /// Stays null until the instance getter first runs or NewGame assigns it.
    /// </summary>
    static MyPlayer _instance;
    public PlayerItemsColection items;
    public PlayerStats stats;
    public PlayerSkills skills;
    public Bag bag;
    public ResourceManager resources;
    public AnimalsManager animals;
    public DropBoxManager dropBox;
    public PlayerChestManager playerChest;
    public BuildingManager buildings;
    public TutorialManager tutorial;
    public PlayerPet pet;
    public PlayerPetCollection petCollection;
    /// <summary>
    /// Zero by default, and Save and Load copy it unchanged.
    /// </summary>
    public Vector3 bedPosition = Vector3.zero;
    /// <summary>
    /// Zero by default, and Save and Load copy it unchanged.
    /// </summary>
    public Vector3 diePosition = Vector3.zero;
    /// <summary>
    /// Within this class only Load assigns savePosition and saveRotation, and Save writes them back
    /// out. Any other change to them has to come from outside before Save is called.
    /// </summary>
    public Vector3 savePosition;
    public Quaternion saveRotation;
    /// <summary>
    /// Six quick-slot entries. Load replaces the array with the result of items.CheckItemId on the
    /// saved values.
    /// </summary>
    public int[] fastItems = new int[6];
    public GameDifficult difficult;
    public PlayerStatistic statistic;

    /// <summary>
    /// Object ids currently held by inventory stacks. GetNewObjectId reads and grows it, ClearId
    /// frees one entry, UpdatePullItemId refills it after a load, and DeleteItems empties it.
    /// </summary>
    List<int> pullItemId = new List<int>();
    bool _inMenu = false;

    public EnumInteractionAction actionType;

    /// <summary>
    /// Builds fresh sub-objects, then runs UpdateStats once so equipment-derived stats and the HUD
    /// update events match the empty inventory from the start.
    /// </summary>
    private MyPlayer() {
        items = new PlayerItemsColection();
        stats = new PlayerStats();
        skills = new PlayerSkills();
        bag = new Bag();
        pet = new PlayerPet();
        petCollection = new PlayerPetCollection();
        resources = new ResourceManager();
        animals = new AnimalsManager();
        dropBox = new DropBoxManager();
        playerChest = new PlayerChestManager();
        buildings = new BuildingManager();
        tutorial = new TutorialManager();
        difficult = new GameDifficult();
        statistic = new PlayerStatistic();

        UpdateStats();
    }

    /// <summary>
    /// Creates the object on first access. MApplication.instance.Init runs only on that lazy
    /// creation, after _instance is set, so Init can itself read MyPlayer.instance without creating
    /// a second object.
    /// </summary>
    public static MyPlayer instance {
        get {
            if (_instance == null) {
                _instance = new MyPlayer();
                MApplication.instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The setter also raises WorldEvents.PlayerRotate.
    /// </summary>
    public bool inMenu {
        get {
            return _inMenu;
        }
        set {
            _inMenu = value;
            // Passes the opposite of the new value: entering a menu sends false, and leaving one
            // sends true.
            WorldEvents.PlayerRotate(!value);
        }
    }

    #region ADD_ITEM

    /// <summary>
    /// Добавить предметы введенные чертом
    /// </summary>
    public void AddStartItems() {
        // Fixed starting kit. Each AddItem call records the items in the creation statistics,
        // because ignoreProgress is left false.
        AddItem("Berries", 10);
        AddItem("Rope", 1);
        AddItem("Rock", 2);
        AddItem("Stick", 1);
    }

    /// <summary>
    /// Добавить предметы при старте с обучением
    /// </summary>
    public void AddStartItemsTutorial() {
        AddItem("Berries", 10);
        AddItem("Rope", 1);
        AddItem("Rock", 2);
        AddItem("Stick", 1);
    }

    /// <summary>
    /// Добавить предметы при старте но пропустить обучение
    /// </summary>
    public void AddStartItemsNoTutorial() {
        // Starting kit with a stone axe in place of the rope, rock and stick.
        AddItem("Berries", 10);
        AddItem("StoneAxe", 1);
    }

    /// <summary>
    /// Safe to call repeatedly: the sword is added only when no stack of it exists, and the lion is
    /// bought only when it is not already tamed.
    /// </summary>
    public void AddPixelModItem() {
        if (items.GetItemsWithName("CrystallSword").Count == 0) {
            AddItem("CrystallSword", 1);
        }

        if (!petCollection.isTame("Lion")) {
            NPCTemplate templateLion = ParseObjects.instance.npcs.GetTemplateByName("Lion");
            petCollection.BuyPet(templateLion, NPCColorEnum.NORMAL);
        }
    }

    /// <summary>
    /// Проверить можно ли добавить предмет
    /// </summary>
    public bool CheckAddItem(int itemId, int itemCount) {
        // Resolves the template id to its name and delegates, so both overloads apply the same
        // stacking rule.
        ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(itemId);
        return CheckAddItem(itemTemplate.itemName, itemCount);
    }

    /// <summary>
    /// Works through the same steps as AddItem but changes nothing. It first spends the free room
    /// in existing stacks, then counts the new stacks the rest would need. The items fit when the
    /// current stack count plus those new stacks is at most bag.size. Example: max_stack 20, one
    /// stack of 15, adding 32. The stack takes 5, the remaining 27 need 2 new stacks (20 and 7),
    /// and with 9 stacks in a 10-cell bag the result is 11 &gt; 10, so it returns false.
    /// </summary>
    public bool CheckAddItem(string itemName, int itemCount) {
        List<PlayerItemsTemplate> itemArr = items.GetItemsWithName(itemName);
        foreach (var item in itemArr) {
            // Free room in this stack is max_stack minus its current count, capped by what is
            // still left to place.
            int add = Mathf.Min(itemCount, item.itemInfo.max_stack - item.itemCount);
            itemCount -= add;

            if (itemCount <= 0) {
                break;
            }
        }

        int newStacks = 0;
        ItemTemplate template = ParseObjects.instance.items.GetTemplate(itemName);
        // Breaks the remainder into stacks of at most max_stack, so the count of new stacks is the
        // remainder divided by max_stack, rounded up.
        while (itemCount > 0) {
            var stack = Mathf.Min(itemCount, template.max_stack);
            itemCount -= stack;
            newStacks++;
        }

        // Each entry in items.Items is one stack occupying one bag cell, so cells are compared
        // with stacks, not with item counts.
        if (items.Items.Count + newStacks <= bag.size) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Добавить предмет в инвентарь
    /// </summary>
    public List<PlayerItemsTemplate> AddItem(string itemName, int itemCount, bool ignoreProgress = false) {
        // The statistics record the requested count before any stack is touched, even when part of
        // it later cannot be placed.
        if (!ignoreProgress) {
            statistic.AddCreateDict(itemName, itemCount);
        }

        // The returned list holds every stack this call touched: topped-up existing stacks first,
        // then newly created ones.
        var resultItemList = new List<PlayerItemsTemplate>();
        List<PlayerItemsTemplate> itemArr = items.GetItemsWithName(itemName);
        foreach (var item in itemArr) {
            int add = Mathf.Min(itemCount, item.itemInfo.max_stack - item.itemCount);
            // Skips full stacks so they are neither updated nor reported in the result.
            if (add <= 0) {
                continue;
            }

            items.UpdateItemCount(item, item.itemCount + add);
            itemCount -= add;
            resultItemList.Add(item);

            if (itemCount <= 0) {
                break;
            }
        }

        // An unknown name stops here. Only the stacks already topped up are returned, and the rest
        // of the count is not added.
        ItemTemplate template = ParseObjects.instance.items.GetTemplate(itemName);
        if (template == null) {
            return resultItemList;
        }

        // Example: 25 items with max_stack 10 and no room in existing stacks create stacks of 10,
        // 10 and 5, each with its own object id.
        while (itemCount > 0) {
            var stack = Mathf.Min(itemCount, template.max_stack);
            itemCount -= stack;

            int id = GetNewObjectId();
            var item = items.AddItem(id, template.itemId, stack);
            resultItemList.Add(item);
        }

        // After any addition during the rope quest's Prepare step, the tutorial advances once the
        // first Leaf stack found holds at least 5.
        if (instance.tutorial.RopeQuestTutorialStep == Survival.Interface.Game.Tutorial.RopeQuestTutorialStep.Prepare) {
            var leaf = instance.items.Items.Find(itm => itm.itemInfo.itemName == "Leaf");
            if (leaf != null && leaf.itemCount >= 5) {
                SceneTutorial.instance.tutorialController.NextStepRope();
            }
        }
        return resultItemList;
    }

    /// <summary>
    /// A null list is ignored. Otherwise resource rewards are converted to save records and go
    /// through the capacity-checked list overload.
    /// </summary>
    public void AddItem(List<ResourceAddItem> listItems, bool ignoreProgress = false) {
        if (listItems == null) {
            return;
        }

        AddItem(PlayerItemsColection.ItemFoSave(listItems), ignoreProgress);
    }

    /// <summary>
    /// Wraps one record in a list so it gets the same capacity check and overflow handling.
    /// </summary>
    public void AddItem(SavePlayerItems item, bool ignoreProgress = false) {
        var list = new List<SavePlayerItems>();
        list.Add(item);
        AddItem(list, ignoreProgress);
    }

    /// <summary>
    /// Each entry is checked against the inventory as earlier entries in this loop have already
    /// changed it, so list order decides which entries fit. Entries that do not fit are collected
    /// and dropped into the world with an "inventory full" message instead of being lost.
    /// </summary>
    public void AddItem(List<SavePlayerItems> listItems, bool ignoreProgress = false) {
        if (listItems == null) {
            return;
        }

        var notAdd = new List<SavePlayerItems>();
        for (int i = 0; i < listItems.Count; i++) {
            if (!CheckAddItem(listItems[i].itemTemplateId, listItems[i].itemCount)) {
                notAdd.Add(listItems[i]);
                continue;
            }

            var items = AddItem(listItems[i].itemName, listItems[i].itemCount, ignoreProgress);
            // For a single equippable item that landed in a stack of exactly one, the saved
            // durability is copied onto it. Multi-item stacks keep their own durability.
            if ((listItems[i].itemCount == 1) && (items[0].itemCount == 1)) {
                if (items[0].itemInfo.is_for_equip) {
                    // Sets count 1 and the saved durability, and leaves the item unequipped.
                    this.items.UpdateItem(items[0], 1, listItems[i].itemDurability, false);
                }
            }
        }

        if (notAdd.Count > 0) {
            WorldEvents.PlayerDropItem(notAdd);
            WorldEvents.SystemMsg(Localization.GetText("#InventoryIsFull"));
        }
    }

    /// <summary>
    /// Currencies are credited through Balance before the items are added.
    /// </summary>
    public void AddItem(RouletteAwards awards, bool ignoreProgress = false) {
        for (int i = 0; i < awards.moneys.Count; i++) {
            Balance.Add(awards.moneys[i].currency, awards.moneys[i].amount);
        }
        AddItem(awards.items.ToArray(), ignoreProgress);
    }

    /// <summary>
    /// Null or empty arrays are ignored. Each entry becomes a save record and passes through the
    /// single-record overload, so entries that do not fit are dropped in the world one by one.
    /// </summary>
    public void AddItem(ShopTemplateActionsItems[] add_item, bool ignoreProgress = false) {
        if (add_item == null || add_item.Length <= 0) {
            return;
        }

        for (int i = 0; i < add_item.Length; i++) {
            string add_item_name = add_item[i].name;
            int add_item_count = add_item[i].amount;
            AddItem(PlayerItemsColection.ItemFoSave(add_item_name, add_item_count));
        }
    }
    #endregion

    #region USE_ITEM
    /// <summary>
    /// Использовать предмет
    /// </summary>
    /// <param name="item"></param>
    public void UseItem(PlayerItemsTemplate item) {
        // Only HP and FOOD actions have an effect: each one adds its value through AddHP or
        // AddFood, so clamping, death handling and HUD events apply. Other stats in the action
        // list are skipped.
        for (int i = 0; i < item.itemInfo.actions.Length; i++) {
            switch (item.itemInfo.actions[i].stat) {
                case StatEnum.HP:
                    AddHP(item.itemInfo.actions[i].value);
                    break;
                case StatEnum.FOOD:
                    AddFood(item.itemInfo.actions[i].value);
                    break;
            }
        }

        // Each use consumes exactly one item from the stack.
        var itemCount = item.itemCount;
        itemCount--;
        
        // Logs a spend of amount 1 at the player's x/z position with network UTC time.
        AtomicActionChecker.AddAction(new AtomicSpend() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem() {
                Name = item.itemInfo.itemName,
                Subtype = item.itemInfo.type,
                Amount = 1.0f
            }
        });

        //Save stat
        items.UpdateItemCount(item, itemCount);

        // The stack is removed from the collection once its count reaches zero.
        if (itemCount <= 0) {
            items.DeleteItem(item);
        }

        // The eating sound plays after the stat change and the inventory update.
        PlayerSound.EatItem();
    }

    /// <summary>
    /// Использовать предмет для питомца
    /// </summary>
    /// <param name="item"></param>
    public void UseItemPet(PlayerItemsTemplate item) {
        // Feeds one item to the pet: plays the dino eating sound, applies the item's actions to
        // the pet, logs a use with the pet's template name as the source, and consumes one item.
        PlayerSound.EatingDino();

        for (int i = 0; i < item.itemInfo.actions.Length; i++) {
            switch (item.itemInfo.actions[i].stat) {
                case StatEnum.FOOD:
                    pet.AddHP(item.itemInfo.actions[i].value);
                    break;
                case StatEnum.HP:
                    pet.AddHP(item.itemInfo.actions[i].value);
                    break;
            }
        }

        var itemCount = item.itemCount;
        itemCount--;

        AtomicActionChecker.AddAction(new AtomicUse() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem() {
                Name = item.itemInfo.itemName,
                Subtype = item.itemInfo.type
            },
            From = new ActionEntityWhereFromDino() {
                Name = pet.template.name
            }
        });

        //Save item count
        items.UpdateItemCount(item, itemCount);

        // An emptied stack is removed from the collection, as in UseItem.
        if (itemCount <= 0) {
            items.DeleteItem(item);
        }
        PlayerSound.EatItem();
    }

    /// <summary>
    /// A null item or one with no template info does nothing. An equippable item has its equipped
    /// state toggled. An item flagged for use is also consumed, so an item with both flags does
    /// both.
    /// </summary>
    public void ActionItem(PlayerItemsTemplate itemTemplate) {
        if (itemTemplate == null || itemTemplate.itemInfo == null) {
            return;
        }

        if (itemTemplate.itemInfo.is_for_equip) {
            EquipItem(itemTemplate, !itemTemplate.isEquipped);
        }

        if (itemTemplate.itemInfo.properties.is_for_use) {
            UseItem(itemTemplate);
        }
    }
    #endregion

    #region REMOVE_ITEM
    /// <summary>
    /// Удалить предмет
    /// </summary>
    public void DeleteItem(int itemId, int itemCount) {
        // Resolves the template id to its name, then removes by name across stacks.
        ItemTemplate itemTemplate = ParseObjects.instance.items.GetTemplate(itemId);
        DeleteItem(itemTemplate.itemName, itemCount);
    }

    /// <summary>
    /// Удалить предмет
    /// </summary>
    public void DeleteItem(string itemName, int itemCount) {
        // Removes a total count by spending stacks in their CompareTo order. Example: deleting 7
        // from stacks of 5 and 4 removes the first stack and frees its id, then cuts the second to
        // 2.
        List<PlayerItemsTemplate> items = this.items.GetItemsWithName(itemName);
        //сортируем удаление предметов. Вначале удаляем одевающиеся предметы
        items.Sort((v1, v2) => { return v1.CompareTo(v2); });
        foreach (PlayerItemsTemplate item in items) {
            Debug.Log(item.itemInfo.itemName + " " + item.isEquipped + " " + item.itemCount);
        }
        foreach (PlayerItemsTemplate item in items) {
            // The amount taken is the smaller of this stack's count and what is still owed. A
            // stack that is used up is deleted and its id freed. A partly used stack keeps its
            // durability and equip flag.
            int del = Mathf.Min(item.itemCount, itemCount);
            if (del == item.itemCount) {
                ClearId(item.itemObjectId);
                this.items.DeleteItem(item);
            }
            else {
                this.items.UpdateItem(item.itemObjectId, item.itemCount - del, item.itemDurability, item.isEquipped);
            }

            itemCount -= del;
            if (itemCount <= 0) {
                return;
            }
        }
        // Reached only when every stack is used up and part of the count is still owed. Stacks
        // already removed stay removed.
        MyDebug.LogError(string.Format("Item not remove: {0}", itemName));
    }

    /// <summary>
    /// Удалить предмет
    /// </summary>
    public void DeleteItem(PlayerItemsTemplate item) {
        // An equipped item is unequipped and stats recalculated before removal, so its bonuses do
        // not outlive it. Its object id then returns to the pool.
        if (item.isEquipped) {
            this.items.UpdateItemEquipped(item, false);
            UpdateStats();
        }
        ClearId(item.itemObjectId);
        items.DeleteItem(item);
    }

    /// <summary>
    /// Удалить все предметы
    /// </summary>
    public void DeleteItems() {
        // Clears the stacks and the id pool together, so the next new stack gets id 1 again.
        items.Clear();
        pullItemId.Clear();
    }

    public void DeleteNotEqip() {
        items.DeleteNotEqip();
    }

    #endregion
    /// <summary>
    /// Крафт предмета
    /// Удаляет ингридиенты, добавляет крафты
    /// </summary>
    public void CraftItem(RecipeTemplate recipe, int mul) {
        // Consumes each ingredient at item_count × mul and logs every spend with the recipe type.
        // Ingredient availability is not checked here. Example: a recipe needing 2 sticks and 1
        // rope with mul 3 removes 6 sticks and 3 ropes, and with product_item_count 1 it yields 3
        // products.
        foreach (var ingredient in recipe.ingredient) {
            AtomicActionChecker.AddAction(new AtomicSpend() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = ingredient.item_name,
                    Subtype = ParseObjects.instance.items.GetTemplate(ingredient.item_name).type,
                    Amount = ingredient.item_count * mul
                },
                From = new ActionEntityWhereFromCraft() {
                    Name = recipe.type
                }
            });

            DeleteItem(ingredient.item_name, ingredient.item_count * mul);
        }
        var product_count = (recipe.product_item_count * mul);
        // The product goes through the capacity-checked list path, so whatever does not fit is
        // dropped in the world.
        AddItem(PlayerItemsColection.ItemFoSave(recipe.recipe_name, product_count));
        AtomicActionChecker.AddAction(new AtomicGet() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem() {
                Name = recipe.recipe_name,
                Subtype = recipe.itemInfo.type,
                Amount = recipe.product_item_count * mul
            },
            From = new ActionEntityWhereFromCraft() {
                Name = recipe.type
            }
        });
        statistic.AddCraftItem(recipe.recipe_name, product_count);

        // The tutorial's needed-item counter drops by one per craft call, whatever the multiplier
        // or product count.
        if (instance.tutorial.neadItem != null) {
            if (recipe.recipe_name.CompareTo(tutorial.neadItem.name) == 0) {
                //Сделай инструмент
                instance.tutorial.neadItem.count--;
                if (tutorial.neadItem.count <= 0) {
                    // When the counter runs out, the rope quest in progress takes priority, then
                    // the bonfire quest, and otherwise the general tutorial step advances.
                    if (instance.tutorial.RopeQuestTutorialStep == RopeQuestTutorialStep.Progress) {
                        SceneTutorial.instance.tutorialController.NextStepRope();
                    }
                    else if (instance.tutorial.BonfireQuestTutorialStep == BonfireQuestTutorialStep.Progress) {
                        SceneTutorial.instance.tutorialController.NextStepBonFire();
                    }
                    else {
                        WorldEvents.TutorialNextStep();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Получить новый id для предмета
    /// </summary>
    int GetNewObjectId() {
        // Returns the smallest id that fills the first gap in the sorted pool, or one past the
        // largest. Examples: empty → 1; [1,2,4] → 3; [1,2,3] → 4; [3,4] → 5, because ids below the
        // smallest are never filled. The id is added to the pool before it is returned.
        if (pullItemId.Count == 0) {
            pullItemId.Add(1);
            return pullItemId[pullItemId.Count - 1];
        }
        // Sorting in place keeps the gap search correct after ids were appended out of order.
        pullItemId.Sort((v1, v2) => { return v1.CompareTo(v2); });
        for (int i = 0; i < pullItemId.Count - 1; i++) {
            if ((pullItemId[i + 1] - pullItemId[i]) > 1) {
                pullItemId.Add(pullItemId[i] + 1);
                return pullItemId[pullItemId.Count - 1];
            }
        }
        pullItemId.Add(pullItemId[pullItemId.Count - 1] + 1);
        return pullItemId[pullItemId.Count - 1];
    }

    /// <summary>
    /// Удалить id
    /// </summary>
    /// <param name="id"></param>
    void ClearId(int id) {
        // Removes the first matching entry only. An id not in the pool is ignored.
        pullItemId.Remove(id);
    }

    /// <summary>
    /// Обновить входящие id в если предметов после загрузки
    /// </summary>
    void UpdatePullItemId() {
        // Appends the id of every loaded stack to the pool without clearing it first, so Load must
        // run it after items.LoadItem.
        items.Items.ForEach(item => { pullItemId.Add(item.itemObjectId); });
    }

    #region DROP_ITEMS
    /// <summary>
    /// Выбросить все
    /// </summary>
    public void DropAll() {
        // With an empty inventory nothing happens. Otherwise every stack is raised as a world
        // drop, then the inventory and id pool are cleared. No drop actions are logged.
        if (items.Items.Count <= 0) {
            return;
        }
        WorldEvents.PlayerDropItem(items.GetListForSave());
        DeleteItems();
    }

    /// <summary>
    /// Выбросить не экипированные предметы
    /// </summary>
    public void DropNotEqip() {
        // Raises a world drop for the unequipped stacks and logs each one. It removes nothing from
        // the inventory itself; DeleteNotEqip is a separate call.
        if (this.items.Items.Count <= 0) {
            return;
        }

        var items = PlayerItemsColection.ItemFoSave(this.items.GetItemsUneqip());
        foreach (var item in items) {
            AtomicActionChecker.AddAction(new AtomicDrop() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = item.itemName,
                    Subtype = item.itemInfo.type,
                    Amount = item.itemCount
                }
            });
        }

        WorldEvents.PlayerDropItem(items);
    }

    /// <summary>
    /// Выбросить предмет
    /// </summary>
    /// <param name="item"></param>
    public void DropItem(PlayerItemsTemplate item) {
        // Null is ignored. The stack is raised as a world drop and logged with its full count, but
        // it is not deleted from the inventory here.
        if (item == null) {
            return;
        }
        var list = new List<SavePlayerItems>();
        list.Add(PlayerItemsColection.ItemFoSave(item));
        WorldEvents.PlayerDropItem(list);

        AtomicActionChecker.AddAction(new AtomicDrop() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem() {
                Name = item.itemInfo.itemName,
                Subtype = item.itemInfo.type,
                Amount = item.itemCount
            }
        });
    }
    #endregion

    #region DROP_BOX
    /// <summary>
    /// Взять предметы из коробки
    /// </summary>
    public void GetDropBox(DropBox box, List<SavePlayerItems> Items) {
        // Copies the caller's list first, so removing entries from box.items cannot change the
        // list being iterated, even when the caller passed box.items itself.
        var items = new List<SavePlayerItems>();
        items.AddRange(Items);

        foreach (var item in items) {
            box.items.Remove(item);
        }

        // Entries that no longer fit in the inventory are dropped back into the world by AddItem.
        AddItem(items);

        foreach (var item in items) {
            AtomicActionChecker.AddAction(new AtomicGet() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = item.itemInfo.itemName,
                    Subtype = item.itemInfo.type,
                    Amount = item.itemCount
                },
                From = new ActionEntityWhereFromTake() {
                    Name = "Box"
                }
            });
        }
        // Runs after the box has been emptied of the taken items, so the manager sees what is left
        // in it.
        dropBox.CheckDestroy(box);
    }
    #endregion

    #region EQUIP_ITEMS
    /// <summary>
    /// Одеть предмет
    /// </summary>
    public void EquipItem(PlayerItemsTemplate item, bool equip) {
        //снять все предметы с этого слота
        UnEquipItem(item.itemInfo.slot, false);
        // Before any change, the whole slot is cleared, so unequipping (equip false) also clears
        // every other item in that slot. Equipping a two-handed item also clears both single
        // hands. Stats are recalculated once, at the end.
        if (equip && item.itemInfo.slot == EquipedSlot.BothArm) {
            //и если это предмет для двух рук, то снять все в правой руке и левой руке
            UnEquipItem(EquipedSlot.RightArm, false);
            UnEquipItem(EquipedSlot.LeftArm, false);
        }
        if (equip) {
            if ((item.itemInfo.slot == EquipedSlot.RightArm) || (item.itemInfo.slot == EquipedSlot.LeftArm)) {
                // A one-handed item replaces any two-handed item, because both cannot be held
                // together.
                if (items.GetItemInSlotEqiped(EquipedSlot.BothArm)) {
                    UnEquipItem(EquipedSlot.BothArm, false);
                }
            }
        }

        items.UpdateItemEquipped(item, equip);
        UpdateStats();
    }

    /// <summary>
    /// Снять предмет в слоте
    /// </summary>
    /// <param name="slotName"></param>
    public void UnEquipItem(EquipedSlot slotName, bool updateStat = true) {
        // Clears every equipped item whose slot matches, not just one. Callers that batch several
        // changes pass updateStat false and recalculate once afterwards.
        var eqipList = items.GetItemsEqip();
        foreach (var item in eqipList) {
            if (item.itemInfo.slot == slotName) {
                items.UpdateItemEquipped(item, false);
            }
        }

        if (updateStat) {
            UpdateStats();
        }
    }
    #endregion
    /// <summary>
    /// Использется тогда когда игрок зашел в зону где нельзя колотить инструментом, но одет инструмент
    /// Снимаем инструмент или там оружие. Активируем эту функцию и выполняем код в EquipItemManager 
    /// </summary>
    public void ReEquipWeapons() {
        // The matching hand items are collected into a list first, then each goes through
        // EquipItem with true, which clears and refills its slot.
        var list = items.GetItemsEqip().Where(itm => itm.itemInfo.slot == EquipedSlot.LeftArm || itm.itemInfo.slot == EquipedSlot.RightArm || itm.itemInfo.slot == EquipedSlot.BothArm).ToList();
        foreach (var item in list) {
            EquipItem(item, true);
        }
    }
    /// <summary>
    /// Аналогично. представил ситуацию:
    /// 1 ps выключен -- инструменты или оружие надеты
    /// 2 ps включен -- с надетым оружием/инструментом выходим в печать экипировки
    /// 3 закрываем. ps уже выключен. объекты одеты, но анимации надо обновить без звуковых эффектов.
    /// Для этого сделал отдельный ивент. не трогал
    /// </summary>
    public void ReEquipWeaponsNoAnimation() {
        // Raises the no-animation equip event for each equipped hand item without changing any
        // equip state or stats.
        var list = items.GetItemsEqip().Where(itm => itm.itemInfo.slot == EquipedSlot.LeftArm || itm.itemInfo.slot == EquipedSlot.RightArm || itm.itemInfo.slot == EquipedSlot.BothArm).ToList();
        foreach (var item in list) {
            WorldEvents.ItemEqipNoAnimation(item);
        }
    }
    /// <summary>
    /// отключение факела при наступлении ночи/сумерек
    /// иначе горит всю ночь;)
    /// </summary>
    public void UnEquipTorch() {
        // When a Torch is equipped, the whole LeftArm slot is cleared and stats recalculated.
        var torch = items.GetItemsEqip().Find(itm => itm.itemInfo.itemName == "Torch");
        if (torch != null) {
            UnEquipItem(EquipedSlot.LeftArm);
        }
    }

    public void DiasbleWeaponInWater() {
        var list = items.GetItemsEqip().Where(itm => itm.itemInfo.slot == EquipedSlot.LeftArm || itm.itemInfo.slot == EquipedSlot.RightArm || itm.itemInfo.slot == EquipedSlot.BothArm).ToList();
        foreach (var item in list) {
        }
    }

    /// <summary>
    /// Снять все предметы
    /// </summary>
    public void UnEquipAll() {
        // Clears the equip flag on every equipped item and recalculates stats once.
        List<PlayerItemsTemplate> eqipList = this.items.GetItemsEqip();
        foreach (PlayerItemsTemplate item in eqipList) {
            this.items.UpdateItemEquipped(item, false);
        }
        UpdateStats();
    }

    #region STATS

    /// <summary>
    /// Обновить статистику
    /// </summary>
    public void UpdateStats() {
        // Stores HP, food and oxygen as fractions of their maxima, recomputes stats from items
        // equipped in the listed slots (Quiver is not among them), then restores each value at the
        // same fraction of the new maximum. Example: HP 50 of 100, and gear raises MAX_HP to 120,
        // so HP becomes 60.
        EquipedSlot[] inSlots = new EquipedSlot[] { EquipedSlot.LeftArm, EquipedSlot.RightArm, EquipedSlot.BothArm, EquipedSlot.Head, EquipedSlot.Head2, EquipedSlot.Body, EquipedSlot.HightLeg ,EquipedSlot.BottomLeg};
        float hp = stats.GetStatValue(StatEnum.HP) / stats.GetStatValue(StatEnum.MAX_HP);
        float food = stats.GetStatValue(StatEnum.FOOD) / stats.GetStatValue(StatEnum.MAX_FOOD);
        float oxygen = stats.GetStatValue(StatEnum.OXYGEN) / stats.GetStatValue(StatEnum.MAX_OXYGEN);

        List<PlayerItemsTemplate> equipped = items.GetItemsEqip(inSlots);
        Dictionary<StatEnum, float> equippedStats = stats.CalculateStats(equipped);

        // Replaces the stat values with the equipment result, which is why the current values were
        // saved as fractions first.
        stats.SetStats(equippedStats);
        stats.SetStatValue(StatEnum.HP, stats.GetStatValue(StatEnum.MAX_HP) * hp);
        stats.SetStatValue(StatEnum.FOOD, stats.GetStatValue(StatEnum.MAX_FOOD) * food);
        stats.SetStatValue(StatEnum.OXYGEN, stats.GetStatValue(StatEnum.MAX_OXYGEN) * oxygen);

        // The HUD events are raised after every stat is written.
        WorldEvents.UpdateHP();
        WorldEvents.UpdateFood();
        WorldEvents.UpdateOxygen();
        WorldEvents.UpdateSpeedBtn();
    }

    /// <summary>
    /// Sums the stats of items equipped in one slot only. Returns 0 when none of them carry the
    /// requested stat.
    /// </summary>
    public float GetStatsInEquipedSlot(EquipedSlot slot, StatEnum stat) {
        EquipedSlot[] inSlots = new EquipedSlot[] { slot };
        List<PlayerItemsTemplate> equipped = items.GetItemsEqip(inSlots);
        Dictionary<StatEnum, float> equippedStats = stats.CalculateStats(equipped);

        if (equippedStats.ContainsKey(stat)) {
            return equippedStats[stat];
        }
        return 0.0f;
    }

    /// <summary>
    /// Обновить прочность предметов
    /// </summary>
    public void UpdateDurability(float damage) {
        // Wears equipped items whose type is listed as armor. Each one loses damage × its defence
        // ÷ the player's total defence, at least 1, truncated to an integer. Example: damage 10,
        // total defence 40, helmet defence 10 → 2.5 → 2 points.
        var inSlotsList = items.GetItemsEqip();
        float playerDefence = stats.GetStatValue(StatEnum.DEFENSE);
        foreach (var inSlot in inSlotsList) {
            if (!ParseObjects.instance.items.Properties.ContainsInList(ItemGlobalPropertiesListType.armor, inSlot.itemInfo.type)) {
                continue;
            }
            float itemDefence = GetStatsInEquipedSlot(inSlot.itemInfo.slot, StatEnum.DEFENSE);
            int itemDur = inSlot.itemDurability;
            float itemDamage = damage * (itemDefence / playerDefence);
            if (itemDamage < 1.0f) {
                itemDamage = 1.0f;
            }
            itemDur -= (int)itemDamage;
            items.UpdateItemDurability(inSlot, itemDur);
            //если предмет сломался, одеть такую же
            if (itemDur <= 0 && inSlot.itemInfo.durability > 0) {
                string itemName = inSlot.itemInfo.itemName;
                // Unequipping here clears the whole slot and recalculates stats before the broken
                // item is deleted.
                EquipItem(inSlot, false);
                items.DeleteItem(inSlot);
                PlayerItemsTemplate item = items.GetItemWithName(itemName);
                if (item != null) {
                    EquipItem(item, true);
                }
            }
        }
    }

    /// <summary>
    /// Обновить прочность оружия/инструмента
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="inSlots"></param>
    public void UpdateDurabilityWeapon(float damage, EquipedSlot[] inSlots) {
        // Because damage is used as the player's attack, damage × itemAttack ÷ damage equals the
        // item's own ATTACK stat, so each hit wears an item by its attack value, at least 1.
        // Example: damage 15 and item attack 5 cost 5 durability.
        float playerAttack = damage;
        var inSlotsList = items.GetItemsEqip(inSlots);
        foreach (var inSlot in inSlotsList) {
            float itemAttack = inSlot.itemInfo.getStatValue(StatEnum.ATTACK);
            int itemDur = inSlot.itemDurability;
            float itemDamage = damage * (itemAttack / playerAttack);
            if (itemDamage < 1.0f) {
                itemDamage = 1.0f;
            }
            itemDur -= (int)itemDamage;
            items.UpdateItemDurability(inSlot, itemDur);
            //если предмет сломался, одеть такую же
            if (itemDur <= 0 && inSlot.itemInfo.durability > 0) {
                string itemName = inSlot.itemInfo.itemName;
                EquipItem(inSlot, false);
                items.DeleteItem(inSlot);
                PlayerItemsTemplate item = items.GetItemWithName(itemName);
                if (item != null) {
                    EquipItem(item, true);
                }
            }
        }
    }

    /// <summary>
    /// Bow wear equals the average of the bow's and the arrow's ATTACK, truncated. Example: 7 and 4
    /// → 5. There is no break and replace step here.
    /// </summary>
    public void UpdateDurabilityShoot() {
        //если стреляем из лука
        PlayerItemsTemplate bow = items.GetItemInSlot(EquipedSlot.BothArm);
        PlayerItemsTemplate arrow = items.GetItemInSlot(EquipedSlot.Quiver);
        //берем средний урон
        int itemDamage = (int)((bow.itemInfo.getStatValue(StatEnum.ATTACK) + arrow.itemInfo.getStatValue(StatEnum.ATTACK)) / 2.0f);
        items.UpdateItemDurability(bow, bow.itemDurability - itemDamage);
    }
    #endregion

    #region SHOP BAG
    /// <summary>
    /// Купить сумку
    /// </summary>
    public bool BuyBag() {
        // Fails without charging when gold is short. Otherwise it takes the price, adds one cell,
        // logs the purchase with gold as the currency, and reports the new bag size to Unity
        // Analytics.
        if (Balance.golds < bag.cost) {
            return false;
        }
        Balance.golds -= bag.cost;
        bag.AddNewCell();

        AtomicActionChecker.AddAction(new AtomicGet() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatInventorySlot(),
            With = new ActionEntityWhereWithCurrency() {
                Name = "Gold",
                Subtype = Currency.GOLD
            },
            From = new ActionEntityWhereFromShop()
        });

        Analytics.Purchase("New Inventory slot", bag.size.ToString());
        return true;
    }
    #endregion

    #region RESOURCE_GATHER
    /// <summary>
    /// Проверка - Игрок в руках держит нужный предмет
    /// </summary>
    public bool CanGatherWithWeapon(ResourcesTemplate resourcesTemplate) {
        // True only when an item is in the main arm and its type matches the resource type.
        PlayerItemsTemplate mainItem = items.GetItemInMainArm();
        if (mainItem != null && mainItem.itemInfo.type == resourcesTemplate.type) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Играок взаимодействует с ресурсом
    /// </summary>
    public void ResourceGather(UniqueObject uniqueObject, ResourcesTemplate resourcesTemplate) {
        // Damage starts at 1, and non-hp resources keep that. For hp resources, a wrong or missing
        // tool uses the player's attack, truncated, and scaled by the weapon coefficient when
        // anything is held, in which case all hand slots later take wear. A matching tool uses its
        // attack, plus a matching left-hand item's attack.
        float damage = 1.0f;
        List<EquipedSlot> inSlotsList = new List<EquipedSlot>();
        PlayerItemsTemplate mainItem = items.GetItemInMainArm();
        PlayerItemsTemplate leftItem = items.GetItemInLeftArm();
        List<PlayerItemsTemplate> equipItemList = items.GetItemsEqip();
        if (resourcesTemplate.type_hp == ResourcesTypeHP.hp) {
            //считаем урон при разрубе/втыкании
            if ((mainItem == null) || (mainItem.itemInfo.type != resourcesTemplate.type)) {
                damage = (int)stats.GetStatValue(StatEnum.ATTACK);
                if ((leftItem != null) || (mainItem != null)) {
                    damage = (int)(damage * ParseObjects.instance.items.Properties.GetK(ItemGlobalPropertiesListType.weapon));
                    //коэффициент увеличения урона когда что-то в одной из рук
                    inSlotsList = new List<EquipedSlot> { EquipedSlot.BothArm, EquipedSlot.LeftArm, EquipedSlot.RightArm };
                }
            }
            else {
                if (mainItem.itemInfo.type == resourcesTemplate.type) {
                    inSlotsList.Add(mainItem.itemInfo.slot);
                    // GetStatFromItem gives the attack from this item within the current equipment
                    // list, and only the slots of matching tools are queued for wear.
                    damage = stats.GetStatFromItem(equipItemList, mainItem, StatEnum.ATTACK);
                    if ((leftItem != null) && (leftItem.itemInfo.type == resourcesTemplate.type)) {
                        inSlotsList.Add(leftItem.itemInfo.slot);
                        damage += stats.GetStatFromItem(equipItemList, leftItem, StatEnum.ATTACK);
                    }
                }
            }
        }

        // Damage is raised to at least 1 so every action does some work on the resource.
        if (damage < 1.0f) {
            damage = 1.0f;
        }
        // The action comes from the resource's current state, looked up by this object's uniqueId.
        ResourcesTemplateAction action = resources.GetResourceCount(uniqueObject.uniqueId, resourcesTemplate);

        // Logging, awards, despawn checks and wear happen only when DoAction reports success.
        if (resources.DoAction(action, resourcesTemplate.name, damage)) {
            string itemName;
            WeaponType wType;
            // An empty main arm is logged as a Fist of hand type.
            if (mainItem == null) {
                itemName = "Fist";
                wType = WeaponType.Hand;
            }
            else {
                itemName = mainItem.itemInfo.itemName;
                wType = mainItem.itemInfo.type;
            }

            AtomicActionChecker.AddAction(new AtomicUse() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = itemName,
                    Subtype = wType,
                },
                From = new ActionEntityWhereFromResBase() {
                    Name = resourcesTemplate.name
                }
            });

            List<ResourceAddItem> itemsList;
            // While the tutorial still needs an item this resource can give, each successful
            // action yields exactly one of that item instead of the normal awards, and the goal
            // slider shows the decremented count.
            if (tutorial.neadItem != null && tutorial.neadItem.count > 0 && resourcesTemplate.FindItem(tutorial.neadItem.name)) {

                itemsList = new List<ResourceAddItem>();
                itemsList.Add(new ResourceAddItem(tutorial.neadItem.name, 1));

                foreach (var resourceAddItem in itemsList) {
                    AtomicActionChecker.AddAction(new AtomicGet() {
                        Position = new Coordinate()
                        {
                            X = SceneIsland.instance.player.position.x,
                            Z = SceneIsland.instance.player.position.z
                        },
                        Time = MyNetworkTime.Instance.GetTimeUTC(),
                        What = new ActionEntityWhatItem() {
                            Name = resourceAddItem.name,
                            Subtype = WeaponType.Resource,
                            Amount = resourceAddItem.count
                        },
                        From = new ActionEntityWhereFromResBase() {
                            Name = resourcesTemplate.name
                        },
                        With = new ActionEntityWhereWithInstrument() {
                            Name = itemName,
                            Subtype = wType
                        }
                    });
                }
                AddItem(itemsList);

                tutorial.neadItem.count--;
                SceneTutorial.instance.tutorialController.UpdateGoalSlider(tutorial.neadItem.count);
            }
            else
            {
                // Normal rewards scale with the final damage through ResourceManager.AddItem, and
                // each item and currency is logged before they are granted.
                var awards = ResourceManager.AddItem(resourcesTemplate, damage);

               

                foreach (var itemAward in awards.items) {
                    AtomicActionChecker.AddAction(new AtomicGet() {
                        Position = new Coordinate() {
                            X = SceneIsland.instance.player.position.x,
                            Z = SceneIsland.instance.player.position.z
                        },
                        Time = MyNetworkTime.Instance.GetTimeUTC(),
                        What = new ActionEntityWhatItem() {
                            Name = itemAward.name,
                            Subtype = itemAward.itemInfo.type,
                            Amount = itemAward.amount
                        },
                        From = new ActionEntityWhereFromResBase() {
                            Name = resourcesTemplate.name
                        },
                        With = new ActionEntityWhereWithInstrument() {
                            Name = itemName,
                            Subtype = wType
                        }
                    });
                }

                foreach (var moneyResource in awards.moneys) {
                    AtomicActionChecker.AddAction(new AtomicGet() {
                        Position = new Coordinate() {
                            X = SceneIsland.instance.player.position.x,
                            Z = SceneIsland.instance.player.position.z
                        },
                        Time = MyNetworkTime.Instance.GetTimeUTC(),
                        What = new ActionEntityWhatCurrency() {
                            Name = moneyResource.name,
                            Amount = moneyResource.amount
                        },
                        From = new ActionEntityWhereFromResBase() {
                            Name = resourcesTemplate.name
                        }
                    });
                }

                // Currencies are credited, then items pass through the capacity-checked path, so
                // overflow is dropped in the world.
                AddItem(awards);
            }

            // The resource counts toward statistics only when the manager reports it despawned.
            if (resources.CheckDespawn(uniqueObject.uniqueId, action, resourcesTemplate)) {
                statistic.AddResources(uniqueObject.typeId);
            }

            // Wear applies only when slots were queued: a matching tool, or a wrong tool with
            // something held.
            if (inSlotsList.Count > 0) {
                UpdateDurabilityWeapon(damage, inSlotsList.ToArray());
            }
        }
    }
    #endregion

    #region ATTACK
    /// <summary>
    /// Ignores null targets, objects not tagged "Animals", and objects without a UniqueObject, then
    /// forwards the damage with the optional item and pet names.
    /// </summary>
    public void Attack(Transform attackedObject, float damage, string itemName = "", string petName = "") {
        if (attackedObject == null) {
            return;
        }
        if (attackedObject.tag.CompareTo("Animals") != 0) {
            return;
        }
        UniqueObject uniqueObject = attackedObject.GetComponent<UniqueObject>();
        if (uniqueObject == null) {
            return;
        }

        AttackAnimals(uniqueObject, damage, itemName, petName);
    }
    /// <summary>
    /// Play атакует животное
    /// </summary>
    public void PlayerAttackAnimals(UniqueObject uniqueObject) {
        // Uses the player's attack, at least 1, and after the attack wears every hand slot by that
        // damage.
        float damage = stats.GetStatValue(StatEnum.ATTACK);
        if (damage < 1.0f) {
            damage = 1.0f;
        }
        AttackAnimals(uniqueObject, damage);

        EquipedSlot[] inSlots = new EquipedSlot[] { EquipedSlot.BothArm, EquipedSlot.LeftArm, EquipedSlot.RightArm };
        UpdateDurabilityWeapon(damage, inSlots);
    }

    /// <summary>
    /// Returns early for a null object or an animal the manager does not know. Otherwise it logs
    /// the hit, applies damage, and on a kill grants rewards and updates statistics.
    /// </summary>
    public void AttackAnimals(UniqueObject uniqueObject, float damage, string itemName = "", string petName = "") {
        if (uniqueObject == null) {
            return;
        }

        AttackAnimal attackedAnimal = animals.GetAnimal(uniqueObject.uniqueId, uniqueObject.typeId);
        if (attackedAnimal == null) {
            return;
        }
        WorldEvents.AttackUniqueObject(uniqueObject);

        PlayerItemsTemplate mainItem = items.GetItemInMainArm();
        string cItemName;
        WeaponType wType;
        if (mainItem == null) {
            cItemName = "Fist";
            wType = WeaponType.Hand;
        }
        else {
            cItemName = mainItem.itemInfo.itemName;
            wType = mainItem.itemInfo.type;
        }

        // A non-empty pet name logs the hit as the pet's action. Otherwise the main-arm item or
        // Fist is logged.
        if (petName != string.Empty) {
            AtomicActionChecker.AddAction(new AtomicUse() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = petName
                },
                From = new ActionEntityWhereFromDino() {
                    Name = attackedAnimal.template.name
                }
            });
        }
        else {
            AtomicActionChecker.AddAction(new AtomicUse() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = cItemName,
                    Subtype = wType
                },
                From = new ActionEntityWhereFromDino() {
                    Name = attackedAnimal.template.name
                }
            });
        }

        // animals.Attack returns true when this hit destroys the animal. Everything below runs
        // only then.
        bool isDestroyed = animals.Attack(attackedAnimal, damage, itemName);
        if (isDestroyed) {
            // Killing a Litopterna while the hunt quest is in progress advances the hunt tutorial.
            if (tutorial.HuntQuestTutorialStep == HuntQuestTutorialStep.Progress && attackedAnimal.template.name == "Litopterna") {
                SceneTutorial.instance.tutorialController.NextStepHunt();
            }

            if (petName != string.Empty) {
                AtomicActionChecker.AddAction(new AtomicDestruction() {
                    Position = new Coordinate() {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = MyNetworkTime.Instance.GetTimeUTC(),
                    What = new ActionEntityWhatDino() {
                        Name = attackedAnimal.template.name
                    },
                    With = new ActionEntityWhereWithDino()
                    {
                        Name = petName
                    }
                });
            }
            else {
                AtomicActionChecker.AddAction(new AtomicDestruction() {
                    Position = new Coordinate() {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = MyNetworkTime.Instance.GetTimeUTC(),
                    What = new ActionEntityWhatDino() {
                        Name = attackedAnimal.template.name
                    },
                    With = new ActionEntityWhereWithInstrument() {
                        Name = cItemName,
                        Subtype = wType
                    }
                });
            }

            // The kill is counted and the animal removed, then awards are built from its template
            // plus this animal's own drops.
            statistic.AddKills(uniqueObject.typeId);
            animals.Remove(uniqueObject.uniqueId);
            RouletteAwards awards = AnimalsManager.AddItem(attackedAnimal.template);
            awards.AddAward(animals.AddItem(attackedAnimal));
            
            // Only the bonus awards from EssencesBonusManager pass through AddItem in this method.
            // The base awards are used to build the bonus and for the logging loops below.
            var bonus = EssencesBonusManager.Instance.CheckForBonus(awards.items.ToArray(), awards.moneys.ToArray(), null, EssenceSourceEnum.dino);
            RouletteAwards bonusAwards = new RouletteAwards();
            bonusAwards.items = bonus.items.ToList();
            bonusAwards.moneys = bonus.money.ToList();
            AddItem(bonusAwards);

            foreach (var itemAward in awards.items) {
                AtomicActionChecker.AddAction(new AtomicGet() {
                    Position = new Coordinate() {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = MyNetworkTime.Instance.GetTimeUTC(),
                    What = new ActionEntityWhatItem() {
                        Name = itemAward.name,
                        Subtype = itemAward.itemInfo.type,
                        Amount = itemAward.amount
                    },
                    From = new ActionEntityWhereFromDino() {
                        Name = attackedAnimal.template.name
                    }
                });
            }

            foreach (var moneyAward in awards.moneys) {
                AtomicActionChecker.AddAction(new AtomicGet() {
                    Position = new Coordinate() {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = MyNetworkTime.Instance.GetTimeUTC(),
                    What = new ActionEntityWhatCurrency() {
                        Name = moneyAward.name,
                        Amount = moneyAward.amount
                    },
                    From = new ActionEntityWhereFromDino() {
                        Name = attackedAnimal.template.name
                    }
                });
            }

            // The bow kill achievement updates only when a shooting weapon is equipped and the
            // player is not riding.
            if (items.ShootingWeaponIsEqiped() && !pet.isRiding) {
                GPGSLogin.UpdateAchivmentKillsThisBow();
            }
        }
    }
    #endregion

    #region ATTACKED
    /// <summary>
    /// Play атакуют анимал
    /// </summary>
    public void PlayerAttacked(UniqueObject attacker, float inDamage) {
        // Battle music starts on any hit.
        MusicController.instance.SetMusicTypeBATTLE();

        // On foot, defence is a percent cut: 20 damage with defence 25 deals 15. Defence of 100 or
        // more brings it to zero or below, which becomes 1. Armor wear uses the reduced damage.
        if (!pet.isRiding) {
            float damage = inDamage - inDamage * (stats.GetStatValue(StatEnum.DEFENSE) / 100.0f);
            if (damage <= 0.0f) {
                damage = 1.0f;
            }
            PlayerSound.GetDamage();
            AddHP(-damage);

            UpdateDurability(damage);
            WorldEvents.PlayerAttacked(attacker);
        }
        else {
            // While riding, the pet takes the full raw damage, raised to 1 when it is zero or
            // below, and the player's armor takes no wear.
            float damage = inDamage;
            if (damage <= 0.0f) {
                damage = 1.0f;
            }
            pet.AddHP(-(damage));
            WorldEvents.PetAttacked(attacker);
        }
    }
    #endregion

    #region BUILDING
    /// <summary>
    /// Поставить объект
    /// </summary>
    public void BuildingSpawn(int buildingId, int clickObjectId, Vector3 pos, int heading) {
        // Places the building, then consumes one inventory item whose template id is the building
        // id, and logs the use.
        GPGSLogin.UpdateAchivmentBuilder(pos);
        statistic.AddBuilds();
        PlayerSound.SetBuilding();
        buildings.BuildingSpawn(buildingId, clickObjectId, pos, heading);
        DeleteItem(buildingId, 1);
        
        ItemTemplate item = ParseObjects.instance.items.GetTemplate(buildingId);
        AtomicActionChecker.AddAction(new AtomicUse() {
            Position = new Coordinate() {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatItem() {
                Name = item.itemName,
                Subtype = item.type
            }
        });
    }

    /// <summary>
    /// Убрать объект
    /// </summary>
    public void BuildingDespawn(int buildingId) {
        // A chest that still holds items cannot be removed. The player gets a localized message
        // and nothing changes.
        if (playerChest.GetItemsCount(buildingId) > 0) {
            WorldEvents.SystemMsg(Localization.GetText("#CanNotRemoveChestWithThings"));
            return;
        }

        int itemTemplateId = buildings.GetTemplate(buildingId);
        buildings.BuildingDespawn(buildingId);
        var savedItems = PlayerItemsColection.ItemFoSave(itemTemplateId, 1);
        // The returned item is added with ignoreProgress true, so it is not counted as newly
        // created. It is still subject to the capacity check and overflow drop.
        AddItem(savedItems, true);

        foreach (var savedItem in savedItems) {
            AtomicActionChecker.AddAction(new AtomicGet() {
                Position = new Coordinate() {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatItem() {
                    Name = savedItem.itemName,
                    Subtype = savedItem.itemInfo.type,
                    Amount = savedItem.itemCount
                },
                From = new ActionEntityWhereFromTake() {
                    Name = "BuildingDespawn"
                }
            });
        }
    }
    #endregion

    #region STATS_METHOD
    /// <summary>
    /// Изменить здоровье
    /// </summary>
    public void AddHP(float count = 0.0f, bool forcePlayer = false) {
        // With InfinityStat set, the call changes nothing, not even the HUD.
        if (PanelAdmin.InfinityStat) {
            return;
        }

        float hp = stats.GetStatValue(StatEnum.HP);
        float maxHP = stats.GetStatValue(StatEnum.MAX_HP);
        hp += count;
        hp = Mathf.Clamp(hp, 0, maxHP);

        // Damage counts toward statistics only when the player survives it, using the requested
        // amount, not the clamped change.
        if (hp > 0 && count < 0) {
            statistic.AddDamage(-count);
        }

        // At zero HP the death statistic, sound, event and death animation run before the value is
        // stored.
        if (hp <= 0.0f) {
            statistic.AddDeads();
            PlayerSound.PlayerDeath();
            WorldEvents.PlayerDie();
            UserControlPerson.instance.m_Character.SetDeathAnim(1f);
        }
        stats.SetStatValue(StatEnum.HP, hp);
        WorldEvents.UpdateHP();
    }

    /// <summary>
    /// изменить сытость
    /// </summary>
    public float AddFood(float count = 0.0f) {
        // Returns the new clamped food value, or the unchanged current value when InfinityStat is
        // set. A change also refreshes the speed button, since it is raised along with the food
        // update.
        float food = stats.GetStatValue(StatEnum.FOOD);
        if (PanelAdmin.InfinityStat) {
            return food;
        }

        float maxFood = stats.GetStatValue(StatEnum.MAX_FOOD);
        food += count;
        food = Mathf.Clamp(food, 0, maxFood);
        stats.SetStatValue(StatEnum.FOOD, food);
        WorldEvents.UpdateFood();
        WorldEvents.UpdateSpeedBtn();
        return food;
    }

    /// <summary>
    /// Изменить кислород
    /// </summary>
    public float AddOxygen(float count = 0.0f) {
        // Returns the new oxygen value clamped to [0, MAX_OXYGEN], or the current value unchanged
        // when InfinityStat is set.
        float oxygen = stats.GetStatValue(StatEnum.OXYGEN);
        if (PanelAdmin.InfinityStat) {
            return oxygen;
        }

        float maxOxygen = stats.GetStatValue(StatEnum.MAX_OXYGEN);
        oxygen += count;
        oxygen = Mathf.Clamp(oxygen, 0, maxOxygen);
        stats.SetStatValue(StatEnum.OXYGEN, oxygen);
        WorldEvents.UpdateOxygen();
        return oxygen;
    }

    /// <summary>
    /// Получить статистику оружия в обеих руках
    /// </summary>
    public int GetShootingWeaponStat(StatEnum stat) {
        // Returns the combined bow and quiver value of one stat, truncated to an integer. It needs
        // a shooting weapon in BothArm and an item in Quiver, and returns 0 otherwise.
        PlayerItemsTemplate weapon = items.GetItemInSlot(EquipedSlot.BothArm);
        if (weapon != null && weapon.itemInfo.forShooting) {
            //Если игрок в руках держит лук...
            PlayerItemsTemplate arrow = items.GetItemInSlot(EquipedSlot.Quiver);
            if (arrow != null) {
                //и колчан с соответствующим вооружением...
                //считаем вместе весь урон, полученный от лука и колчана...
                List<PlayerItemsTemplate> statItemsList = new List<PlayerItemsTemplate> { weapon, arrow };
                Dictionary<StatEnum, float> allStat = stats.CalculateStats(statItemsList);

                return allStat.ContainsKey(stat) ? (int)allStat[stat] : 0;
            }
        }

        //во всех других случаях возвращаем 0
        return 0;
    }
    #endregion

    #region OTHER
    /// <summary>
    /// Воскресить игрока
    /// </summary>
    public void Resurrect() {
        // Clears the death animation, refills HP, food and oxygen to their maxima, resets the
        // interaction and death panels, refreshes the HUD and shows the quest menu again.
        UserControlPerson.instance.m_Character.SetDeathAnim(0f);

        float max = stats.GetStatValue(StatEnum.MAX_HP);
        stats.SetStatValue(StatEnum.HP, max);
        max = stats.GetStatValue(StatEnum.MAX_FOOD);
        stats.SetStatValue(StatEnum.FOOD, max);
        max = stats.GetStatValue(StatEnum.MAX_OXYGEN);
        stats.SetStatValue(StatEnum.OXYGEN, max);
        SceneController.instance.panelInteraction.OnGroundEnter();
        SceneController.instance.panelDie.Hide();

        WorldEvents.UpdateHP();
        WorldEvents.UpdateOxygen();
        WorldEvents.UpdateFood();
        WorldEvents.UpdateSpeedBtn();

        SceneQuest.Instance.MenuQuest.gameObject.SetActive(true);
    }
    #endregion
    #region SAVE

    /// <summary>
    /// Copies every part of the session into one SaveLoad record, including the weather, tutorial
    /// steps, statistics, positions, inventory, skills, stats, despawn lists, boxes, chests,
    /// buildings, pet and difficulty. It writes the record to the current slot, then separately
    /// saves sales, obritras, the action log and news.
    /// </summary>
    public void Save(bool onCloud = false) {
        SaveLoad saveFile = new SaveLoad();
        saveFile.IsPixelMod = QualityManager.isLow;

        saveFile.SetWeather(GameObject.FindObjectOfType<TOD_Weather>());
        saveFile.TutorialQuest = tutorial.tutorialQuest;
        saveFile.TutorialStep = tutorial.tutorialStep;
        saveFile.EnergyQuestTutorialStep = tutorial.EnergyQuestTutorialStep;
        saveFile.AppleQuestTutorialStep = tutorial.AppleQuestTutorialStep;
        saveFile.BonfireQuestTutorialStep = tutorial.BonfireQuestTutorialStep;
        saveFile.RopeQuestTutorialStep = tutorial.RopeQuestTutorialStep;
        saveFile.DinoQuestTutorialStep = tutorial.DinoQuestTutorialStep;
        saveFile.HuntQuestTutorialStep = tutorial.HuntQuestTutorialStep;
        saveFile.playerStatistic = new SavePlayerStatistic(statistic);
        saveFile.diePosition = diePosition;
        saveFile.bedPosition = bedPosition;
        saveFile.SetPlayer(savePosition, saveRotation);
        saveFile.BagSize = bag.size;
        saveFile.SetPlayerItems(items.Items);
        saveFile.fastItems = fastItems;
        saveFile.playerSkills = skills.skills;
        saveFile.playerStatsArray = new SavePlayerStats(stats);
        saveFile.despawnResource = resources.GetDespawed();
        saveFile.despawnAnimals = animals.GetDespawed();
        saveFile.despawnBuilding = buildings.GetDespawed();
        saveFile.boxs = dropBox.boxs;
        saveFile.chests = playerChest.boxs;
        saveFile.SetBuildings(buildings.GetBuildings());
        saveFile.playerPet = new SavePlayerPet(pet);
        saveFile.petCollection = new SavePlayerPetCollection(petCollection);
        saveFile.gameDifficult = new SaveGameDifficult(difficult);
        SaveController.Save(SaveController.CurrentSlot, saveFile, onCloud);
        Survival.Interface.Game.Sales.SalesChecker.Instance.SaveAllSales();
        Survival.Obritra.ObritraChecker.Instance.SaveObritras();
        AtomicActionChecker.Instance.SaveLog();
        SceneNews.instance.SaveNews();
    }
    #endregion

    #region LOAD
    /// <summary>
    /// Resets drop boxes and buildings so Load does not merge saved objects into live ones.
    /// </summary>
    public void Clear() {
        dropBox.Clear();
        buildings.Clear();
    }

    /// <summary>
    /// A null save is ignored. The order matters: items must load before quick slots are checked
    /// and the id pool is rebuilt, and the final UpdateStats rescales the loaded values to
    /// equipment-derived maxima.
    /// </summary>
    public void Load(ref SaveLoad newSave) {
        if (newSave == null) {
            return;
        }

        Clear();

        // Clears any death animation left from the previous session.
        UserControlPerson.instance.m_Character.SetDeathAnim(0f);
        statistic = newSave.GetStatistic();
        // Tutorial quest steps are normalized rather than copied; the raw quest and step values
        // are copied just below.
        LoadTutorial(newSave);
        diePosition = newSave.diePosition;
        bedPosition = newSave.bedPosition;
        savePosition = newSave.playerPosition;
        saveRotation = newSave.playerRotation;
        tutorial.tutorialQuest = newSave.TutorialQuest;
        tutorial.tutorialStep = newSave.TutorialStep;
        bag.size = newSave.BagSize;
        items.LoadItem(newSave.PlayerItems);
        fastItems = items.CheckItemId(newSave.fastItems);
        UpdatePullItemId();
        skills.Load(newSave.playerSkills);

        // A save without a stats block starts from a fresh PlayerStats.
        stats = (newSave.playerStatsArray != null) ? newSave.playerStatsArray.Get() : new PlayerStats();

        resources.SetDespawed(newSave.despawnResource);
        animals.SetDespawed(newSave.despawnAnimals);
        // Building despawns and chests are applied only when present, so a save without them keeps
        // the current values.
        if (newSave.despawnBuilding != null) {
            buildings.SetDespawed(newSave.despawnBuilding);
        }
        if (newSave.chests != null) {
            playerChest.boxs = newSave.chests;
        }
        // Boxes are assigned, then dropBox.Load runs on them; buildings are set, then loaded, in
        // the same way.
        dropBox.boxs = newSave.boxs;
        dropBox.Load();
        buildings.SetBuildings(newSave.buildings);
        buildings.Load();
        // The pet is restored and its own Load runs before the collection is checked, because the
        // branch below reads pet.IsInit.
        pet = newSave.playerPet.GetPet();
        pet.Load();

        // A save without a collection but with an initialized pet gets a new collection containing
        // that pet in normal color.
        if (newSave.petCollection != null) {
            petCollection = newSave.petCollection.GetCollection();
        }
        else if (pet.IsInit) {
            petCollection = new PlayerPetCollection();
            petCollection.BuyPet(pet.template, NPCColorEnum.NORMAL);
        }

        // Without saved difficulty settings, the current difficulty object is kept.
        if (newSave.gameDifficult != null) {
            difficult = newSave.gameDifficult.GetGameDifficult();
        }

        UpdateStats();
    }

    /// <summary>
    /// Collapses each quest to None or End: any saved progress past None is treated as finished.
    /// For the apple quest, a None value makes the tutorial controller set PressQuestMenu.
    /// </summary>
    private void LoadTutorial(SaveLoad newSave) {
        if (newSave.HuntQuestTutorialStep != HuntQuestTutorialStep.None) {
            tutorial.HuntQuestTutorialStep = HuntQuestTutorialStep.End;
        }
        else {
            tutorial.HuntQuestTutorialStep = HuntQuestTutorialStep.None;
        }

        if (newSave.BonfireQuestTutorialStep != BonfireQuestTutorialStep.None) {
            tutorial.BonfireQuestTutorialStep = BonfireQuestTutorialStep.End;
        }
        else {
            tutorial.BonfireQuestTutorialStep = BonfireQuestTutorialStep.None;
        }

        if (newSave.RopeQuestTutorialStep != RopeQuestTutorialStep.None) {
            tutorial.RopeQuestTutorialStep = RopeQuestTutorialStep.End;
        }
        else {
            tutorial.RopeQuestTutorialStep = RopeQuestTutorialStep.None;
        }

        if (newSave.EnergyQuestTutorialStep != EnergyQuestTutorialStep.None) {
            tutorial.EnergyQuestTutorialStep = EnergyQuestTutorialStep.End;
        }
        else {
            tutorial.EnergyQuestTutorialStep = EnergyQuestTutorialStep.None;
        }

        if (newSave.AppleQuestTutorialStep != AppleQuestTutorialStep.None) {
            if (newSave.AppleQuestTutorialStep == AppleQuestTutorialStep.None) {
                SceneTutorial.instance.tutorialController.SetQuestStep(AppleQuestTutorialStep.PressQuestMenu);
            }
            else {
                tutorial.AppleQuestTutorialStep = AppleQuestTutorialStep.End;
            }
        }
        else {
            SceneTutorial.instance.tutorialController.SetQuestStep(AppleQuestTutorialStep.PressQuestMenu);
        }

        if (newSave.DinoQuestTutorialStep != DinoQuestTutorialStep.None) {
            tutorial.DinoQuestTutorialStep = DinoQuestTutorialStep.End;
        }
        else {
            tutorial.DinoQuestTutorialStep = DinoQuestTutorialStep.None;
        }
    }
    #endregion

    #region NewGame
    /// <summary>
    /// Replaces the shared instance with a fresh one without calling MApplication Init. Any
    /// reference to the old object held elsewhere keeps pointing at it.
    /// </summary>
    public void NewGame() {
        _instance = new MyPlayer();
    }
    #endregion
}
