/*
 * Records every pet the player owns, keyed by template name, with its stored HP and the colors
 * bought for it. Buying adds a full-health entry, calling hands the stored HP to the active pet in
 * MyPlayer, and resurrecting restores full HP. These steps queue AtomicActionChecker records that
 * carry the player's X and Z and the network UTC time. The active pet writes its HP back here
 * through SetHP.
 */
using Survival.Obritra;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPetCollection
{
    public Dictionary<string, TamePetsInfo> pets = new Dictionary<string, TamePetsInfo>();

    public PlayerPetCollection()
    {

    }

    #region Get info

    public bool isTame(string name)
    {
        return pets.ContainsKey(name);
    }

    public bool isDie(string name)
    {
        if (!isTame(name))
            return false;

        // An untamed name never counts as dead; a tamed pet is dead at zero HP or below.
        return pets[name].HP <= 0;
    }


    public void Buy(ShopTemplateActionsPet[] newPets)
    {
        if (newPets == null || newPets.Length <= 0)
        {
            return;
        }


        foreach (ShopTemplateActionsPet pet in newPets)
        {
            BuyPet(ParseObjects.instance.npcs.GetTemplateByName(pet.name), pet.color);
        }
    }

    public void BuyPet(NPCTemplate template, NPCColorEnum color = NPCColorEnum.NORMAL)
    {
        // A name that is already owned is ignored, so buying twice keeps the first entry's color
        // list and HP.
        if (isTame(template.name))
            return;

        Analytics.DinoTame(template.name);

        // The action record is queued only when an island scene exists; the pet is added either
        // way.
        if (SceneIsland.instance != null)
        {
            AtomicActionChecker.AddAction(new AtomicAccustom()
            {
                Position = new Coordinate()
                {
                    X = SceneIsland.instance.player.position.x,
                    Z = SceneIsland.instance.player.position.z,
                },
                Time = MyNetworkTime.Instance.GetTimeUTC(),
                What = new ActionEntityWhatDino()
                {
                    Name = template.name,
                    Amount = 1.0f,
                },
            });
        }

        TamePetsInfo info = new TamePetsInfo();

        info.HP = template.stats.max_hp;
        info.buyColor.Add(color);

        pets.Add(template.name, info);
    }

    public bool isBuyColor(string name, NPCColorEnum color)
    {
        if (!isTame(name))
            return false;
        return pets[name].buyColor.Contains(color);
    }

    public void BuyColor(string name, NPCColorEnum color)
    {
        // A color that is already bought changes nothing and is not reported to analytics again.
        if (isBuyColor(name, color))
            return;

        Analytics.DinoColor(name, color);

        pets[name].buyColor.Add(color);
    }

    public void CallPet(string name, NPCColorEnum color)
    {
        if (!isTame(name))
        {
            return;
        }

        var pet = pets[name];

        Quaternion quaternion = UserControlPerson.instance.transform.rotation;
        Vector3 pos = UserControlPerson.instance.transform.position;

        AtomicActionChecker.AddAction(new AtomicCallPet()
        {
            Position = new Coordinate()
            {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z,
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatDino()
            {
                Name = name,
                Amount = 1.0f,
            },
        });

        // The stored HP is passed on, so the pet resumes with the health it last had.
        MyPlayer.instance.pet.SetPet(name, color, pet.HP, pos, quaternion);

    }

    public float GetHP(string name)
    {
        // Unknown names read as zero HP, the same value a dead pet has.
        return pets.ContainsKey(name) ? pets[name].HP : 0;
    }

    public void SetHP(string name, float value)
    {
        // Unknown names are ignored; no entry is created here.
        if (pets.ContainsKey(name))
        {
            pets[name].HP = value;
        }
    }

    public void Resurrect(NPCTemplate npc)
    {
        // Outside an island scene nothing happens, including the HP reset.
        if (SceneIsland.instance == null)
        {
            return;
        }

        Analytics.DinoResurrect(npc.name);

        SetHP(npc.name, npc.stats.max_hp);
        WorldEvents.TamePetResurrect(npc);

        AtomicActionChecker.AddAction(new AtomicResurrect()
        {
            Position = new Coordinate()
            {
                X = SceneIsland.instance.player.position.x,
                Z = SceneIsland.instance.player.position.z,
            },
            Time = MyNetworkTime.Instance.GetTimeUTC(),
            What = new ActionEntityWhatDino()
            {
                Name = npc.name,
                Amount = 1.0f,
            },
        });
    }

    #endregion
}

/// <summary>
/// Per-pet stored state: current HP and the bought colors, with the color list starting empty.
/// </summary>
[Serializable]
public class TamePetsInfo
{
    public float HP;
    public List<NPCColorEnum> buyColor = new List<NPCColorEnum>();
}
