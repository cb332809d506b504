/*
 * Builds a shop reward that adds essence bonuses on top of a purchase. For each in-date essence it
 * finds how much of the essence's named entity the purchase holds, then scales every award for the
 * given source by that amount. Lookups go through the shared ParseObjects data, and the returned
 * ShopTemplate holds the original entries followed by the bonus ones.
 */
using System.Collections.Generic;
using System.Linq;

public class EssencesBonusManager
{
    /// <summary>
    /// Created lazily on first access to Instance; the class keeps no other state.
    /// </summary>
    private static EssencesBonusManager _instance;
    
    // Singleton
    public static EssencesBonusManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EssencesBonusManager();
            }

            return _instance;
        }
    }

    public ShopTemplate CheckForBonus(ShopTemplateActionsItems[] items, ShopTemplateActionsMoney[] moneys,
        ShopTemplateActionsPet[] pets, EssenceSourceEnum source)
    {
        List<Essences> essences = ParseObjects.instance.Essences.GetEssences();
        
        ShopTemplate shopTemplateOutput = new ShopTemplate();

        List<ShopTemplateActionsItems> itemsList = new List<ShopTemplateActionsItems>();
        List<ShopTemplateActionsMoney> moneysList = new List<ShopTemplateActionsMoney>();
        List<ShopTemplateActionsPet> petsList = new List<ShopTemplateActionsPet>();

        // Null inputs become empty lists, so the output arrays are never null even when nothing is
        // passed in.
        if (items != null) itemsList = items.ToList();
        if (moneys != null) moneysList = moneys.ToList();
        if (pets != null) petsList = pets.ToList();
        
        foreach (Essences essencesTemplate in essences)
        {
            if (!essencesTemplate.IsUpToDate()) continue;

            // Amounts are measured in the original arrays, not the growing lists, so a bonus
            // granted by one essence never counts toward another.
            int amount = GetAmountOfItem(items, moneys,  pets, essencesTemplate.Name);
            if (amount <= 0) continue;
            EssencesAwards[] awards = essencesTemplate.GetAwards(source);
            if (awards == null) continue;
            foreach (EssencesAwards essencesAward in awards)
            {
                // Example: amount 7, CountRequired 3 and CountIssued 5 give multiplier 2, and 10
                // of the award are added.
                int multiplier = essencesAward.GetMultiplier(amount);
                ShopTemplateCategory category = essencesAward.GetCategory();
                if (multiplier > 0)
                {
                    switch (category)
                    {
                        case ShopTemplateCategory.Item:
                            itemsList.Add(new ShopTemplateActionsItems(essencesAward.Name, essencesAward.CountIssued * multiplier, true)); 
                            break;
                        case ShopTemplateCategory.Gold:
                            moneysList.Add(new ShopTemplateActionsMoney(essencesAward.Name, Currency.GOLD,  essencesAward.CountIssued * multiplier, true));
                            break;
                        case ShopTemplateCategory.CrystalEgg:
                            moneysList.Add(new ShopTemplateActionsMoney(essencesAward.Name, Currency.CRYSTAL_EGG,  essencesAward.CountIssued * multiplier, true));
                            break;
                        case ShopTemplateCategory.Ancillary:
                            moneysList.Add(new ShopTemplateActionsMoney(essencesAward.Name, Currency.ANCILLARY,  essencesAward.CountIssued * multiplier, true));
                            break;
                        // Pets ignore CountIssued and the size of the multiplier: any multiplier
                        // above zero adds exactly one NORMAL pet. Category None matches no case
                        // and adds nothing.
                        case ShopTemplateCategory.Pet:
                            petsList.Add(new ShopTemplateActionsPet(essencesAward.Name, NPCColorEnum.NORMAL, true));
                            break;
                    }
                }
            }
        }
        
        shopTemplateOutput.items = itemsList.ToArray();
        shopTemplateOutput.money = moneysList.ToArray();
        shopTemplateOutput.pet = petsList.ToArray();
        return shopTemplateOutput;
    }

    /// <summary>
    /// Returns the amount of the first match: items by exact name, money by currency enum name,
    /// pets case-insensitively and always as 1. Returns -1 when nothing matches, which the caller
    /// skips.
    /// </summary>
    private int GetAmountOfItem(ShopTemplateActionsItems[] items, ShopTemplateActionsMoney[] moneys, ShopTemplateActionsPet[] pets, string name)
    {
        if (items != null)
        {
            ShopTemplateActionsItems item =
                items.FirstOrDefault(itm => (itm.name == name));
            if (item != null)
            {
                return item.amount;
            }
        }

        if (moneys != null)
        {
            ShopTemplateActionsMoney money =
                        moneys.FirstOrDefault
                        (itm => {
                            // The comparison uses the enum name, so an essence named GOLD matches
                            // money entries in Currency.GOLD.
                            if (itm.currency.ToString() == name)
                            {
                                return true;
                            }
                            return false;
                        });
            if (money != null)
            {
                return money.amount;
            }
        }
        
        if (pets!= null)
        {
            ShopTemplateActionsPet pet =
                pets.FirstOrDefault
                    (itm => (itm.name.ToLowerInvariant() == name.ToLowerInvariant()));
            if (pet != null)
            {
                return 1;
            }
        }    
        return -1;
    }
}
