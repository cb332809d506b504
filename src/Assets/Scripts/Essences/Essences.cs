/*
 * Describes XML-defined essence bonuses: each Essences entry has a validity window and per-source
 * award lists, and each award turns a counted amount into issued units. IsUpToDate checks the
 * window against network UTC time, GetAwards picks the award list for a source, and GetMultiplier
 * and GetCategory decide how many of what kind.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

[XmlType("essences")] public class Essences
{
    [XmlAttribute("name")] public string Name;
    /// <summary>
    /// These initializers apply when date_start or date_end is missing from the XML.
    /// </summary>
    [XmlAttribute("date_start")] public System.DateTime DateStart = new DateTime(2000, 1, 1);
    [XmlAttribute("date_end")] public System.DateTime DateEnd = new DateTime(2030, 1, 1);
    [XmlElement("source")] public EssencesSource[] Source;
    
    
    public EssencesAwards[] GetAwards(EssenceSourceEnum essenceSource)
    {
        // A source named none takes priority over every request, and its awards are returned
        // whatever essenceSource is asked for. Only without it is the matching source looked up,
        // and null means no awards.
        EssencesSource none = Source.FirstOrDefault(source => source.Name == EssenceSourceEnum.none);
        if (none != null)
        {
            return none.Awards;
        }
        EssencesSource forSource = Source.FirstOrDefault(source => source.Name == essenceSource);
        if (forSource != null)
        {
            return forSource.Awards;            
        }
        return null;
    }

    public bool IsUpToDate()
    {
        System.DateTime timeNow = MyNetworkTime.Instance.GetTimeUTC();
        // Both bounds are exclusive, so a time exactly at DateStart or DateEnd counts as out of
        // date.
        if (timeNow > DateStart && timeNow < DateEnd) return true;
        return false;
    }
}

[XmlType("source")] public class EssencesSource
{
    [XmlAttribute("name")] public EssenceSourceEnum Name = EssenceSourceEnum.none;
    [XmlElement("awards")] public EssencesAwards[] Awards;
}

[XmlType("awards")] public class EssencesAwards
{
    [XmlAttribute("name")] public string Name;
    [XmlAttribute("count_issued")] public int CountIssued;
    [XmlAttribute("count_required")] public int CountRequired;

    public int GetMultiplier(int amount)
    {
        // Integer division rounds down: amount 7 with CountRequired 3 gives 2, and amount 2 gives
        // 0. CountRequired must be nonzero or this throws.
        return amount / CountRequired;
    }

    public ShopTemplateCategory GetCategory()
    {
        // Item templates are checked first, then pets, then the fixed names, so a template that
        // shares one of those names wins.
        if (ParseObjects.instance.items.GetTemplate(Name) != null)
        {
            return ShopTemplateCategory.Item;
        }

        if (ParseObjects.instance.npcs.GetTemplateByName(Name) != null)
        {
            return ShopTemplateCategory.Pet;
        }
        
        if (Name=="CRYSTAL_EGG")
            return ShopTemplateCategory.CrystalEgg;
        
        if (Name=="GOLD")
            return ShopTemplateCategory.Gold;
        
        if (Name=="ANCILLARY")
            return ShopTemplateCategory.Ancillary;
        
        return ShopTemplateCategory.None;
    }
}
