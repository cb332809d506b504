/*
 * Defines the XML data model for actions and their targets. Action is an abstract base whose
 * subclasses, such as Get, Use or Spend, hold a required Amount and progress in CurrentAmount and
 * Check. They point at entities through three polymorphic families: What, WhereFrom and WhereWith.
 * XmlInclude lists let XmlSerializer read and write subclasses through base-typed fields, and
 * UpdateVersion copies definition fields from another action onto this one while CurrentAmount and
 * Check stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Survival.Obritra
{
    /// <summary>
    /// XmlSerializer handles only the subclasses listed here through an Action-typed field, writing
    /// each one with an xsi:type that carries its XmlType name.
    /// </summary>
    [XmlInclude(typeof(Time))]
    [XmlInclude(typeof(Get))]
    [XmlInclude(typeof(Use))]
    [XmlInclude(typeof(Destruction))]
    [XmlInclude(typeof(Accustom))]
    [XmlInclude(typeof(Spend))]
    [XmlInclude(typeof(Implement))]
    [XmlInclude(typeof(Resurrect))]
    [XmlInclude(typeof(CallPet))]
    [XmlInclude(typeof(ButtonAction))]
    public abstract class Action
    {
        // Base value for move, but also some actions can ingnored it        
        [XmlElement("coordinates")] public RectCoords Coords;
        
        // How many of this action need do
        [XmlAttribute("amount")] public float Amount = 1f;
        /// <summary>
        /// Null means no maximum was given; a nullable cannot be an XML attribute, so MaxAmountXml
        /// carries it to and from XML.
        /// </summary>
        [XmlIgnore] public float? MaxAmount;
        /// <summary>
        /// When reading, any attribute present sets MaxAmount. When writing, null reads as 0 but is
        /// not written, because of ShouldSerializeMaxAmountXml.
        /// </summary>
        [XmlAttribute("max_amount")] public float MaxAmountXml { get { return MaxAmount ?? 0; } set { MaxAmount = value; } }
        /// <summary>
        /// XmlSerializer finds this method by naming convention and omits max_amount when it
        /// returns false, so an absent value stays absent on a round trip.
        /// </summary>
        public bool ShouldSerializeMaxAmountXml() { return MaxAmount.HasValue; }
        
        // Public value for all operation. How many is was complete
        [XmlAttribute("current_amount")]
        public float CurrentAmount;
        // It is true if complete
        [XmlAttribute("check")]
        public bool Check;
        
        //Info
        [XmlAttribute("icon")]
        public string Icon;
        [XmlAttribute("desc")] 
        public string Text;
        
        //Value use by game flow
        [XmlIgnore]
        public float? Weight;
        /// <summary>
        /// Same pattern as MaxAmount: a missing weight attribute leaves Weight null.
        /// </summary>
        [XmlAttribute("weight")] public float WeightXml { get { return Weight ?? 0; } set { Weight = value; } }
        public bool ShouldSerializeWeightXml() { return Weight.HasValue; }
        
        [XmlIgnore]
        public Currency? CurrencySkip;
        /// <summary>
        /// Null reads as the enum's zero value here, but ShouldSerializeCurrencySkipXml keeps it
        /// out of the XML.
        /// </summary>
        [XmlAttribute("currency_skip")] public Currency CurrencySkipXml { get { return CurrencySkip ?? 0; } set { CurrencySkip = value; } }
        public bool ShouldSerializeCurrencySkipXml() { return CurrencySkip.HasValue; }
        [XmlAttribute("cost")]
        public float Cost;
        [XmlAttribute("switch")]
        public SkipSwitch Switch;
        
        protected Action() { }

        /// <summary>
        /// Copies Coords only when the source has coordinates and always copies Amount and Weight,
        /// so a null Weight in action clears this one. MaxAmount, CurrencySkip, Cost, Switch, Icon,
        /// Text, CurrentAmount and Check are left untouched, and Coords is shared by reference.
        /// </summary>
        public void UpdateVersion(Action action)
        {
            if (action.Coords != null)
            {
                Coords = action.Coords;
            }

            // Amount is copied even when action still holds the default of 1.
            Amount = action.Amount;
            Weight = action.Weight;
        }
        
    }

    /// <summary>
    /// XmlSerializer ignores [Serializable]; the XmlType and member attributes decide the XML
    /// shape.
    /// </summary>
    [Serializable]
    [XmlType("time")]
    public sealed class Time : Action
    {
        [XmlAttribute("accumulate")]
        public bool Accumulate;
        /// <summary>
        /// XmlSerializer reads and writes a Guid as its standard hyphenated string form.
        /// </summary>
        [XmlAttribute("timer_guid")]
        public Guid TimerGuid;
        
        /// <summary>
        /// This is an overload, not an override: a call through an Action-typed reference with an
        /// Action argument runs only the base version. TimerGuid is not copied.
        /// </summary>
        public void UpdateVersion(Time time)
        {
            base.UpdateVersion(time);
            Accumulate = time.Accumulate;
            
        }
    }

    [Serializable]
    [XmlType("get")]
    public sealed class Get : Action
    {
        [XmlAttribute("accumulate")]
        public bool Accumulate;
        [XmlAttribute("takeaway")]
        public bool TakeAway;
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherefrom")]
        public ActionEntityWhereFrom[] Froms;
        [XmlElement("wherewith")]
        public ActionEntityWhereWith[] Withs;
        
        /// <summary>
        /// Copies Accumulate, TakeAway and the three entity arrays. The arrays are then shared with
        /// get, so a change to their elements shows in both.
        /// </summary>
        public void UpdateVersion(Get get)
        {
            base.UpdateVersion(get);
            Accumulate = get.Accumulate;
            TakeAway = get.TakeAway;
            Whats = get.Whats;
            Froms = get.Froms;
            Withs = get.Withs;
            
        }
    }

    [Serializable]
    [XmlType("use")]
    public sealed class Use : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherefrom")]
        public ActionEntityWhereFrom[] Froms;
        
        /// <summary>
        /// Refreshes the base fields plus Whats and Froms, sharing the arrays with use.
        /// </summary>
        public void UpdateVersion(Use use)
        {
            base.UpdateVersion(use);
            Whats = use.Whats;
            Froms = use.Froms;
            
        }
    }

    [Serializable]
    [XmlType("destruction")]
    public sealed class Destruction : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherewith")]
        public ActionEntityWhereWith[] Withs;
        
        /// <summary>
        /// Refreshes the base fields plus Whats and Withs, sharing the arrays with dest.
        /// </summary>
        public void UpdateVersion(Destruction dest)
        {
            base.UpdateVersion(dest);
            Whats = dest.Whats;
            Withs = dest.Withs;
            
        }
    }

    [Serializable]
    [XmlType("accustom")]
    public sealed class Accustom : Action
    {
        [XmlAttribute("takeaway")]
        public bool TakeAway;
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherewith")]
        public ActionEntityWhereWith[] Withs;
        
        /// <summary>
        /// Refreshes the base fields, TakeAway, Whats and Withs; the arrays are shared, not copied.
        /// </summary>
        public void UpdateVersion(Accustom accustom)
        {
            base.UpdateVersion(accustom);
            TakeAway = accustom.TakeAway;
            Whats = accustom.Whats;
            Withs = accustom.Withs;
            
        }
    }

    [Serializable]
    [XmlType("call_pet")]
    public sealed class CallPet : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        
        /// <summary>
        /// Only Whats is refreshed beyond the base fields.
        /// </summary>
        public void UpdateVersion(CallPet call)
        {
            base.UpdateVersion(call);
            Whats = call.Whats;
            
        }
    }

    [Serializable]
    [XmlType("ressurect")]
    public sealed class Resurrect : Action
    {
        [XmlAttribute("takeaway")]
        public bool TakeAway;
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        
        /// <summary>
        /// Refreshes the base fields, TakeAway and Whats; the array is shared with res.
        /// </summary>
        public void UpdateVersion(Resurrect res)
        {
            base.UpdateVersion(res);
            TakeAway = res.TakeAway;
            Whats = res.Whats;
            
        }
    }

    [Serializable]
    [XmlType("spend")]
    public sealed class Spend : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherefrom")]
        public ActionEntityWhereFrom[] Froms;
        
        /// <summary>
        /// Refreshes the base fields plus Whats and Froms, sharing the arrays.
        /// </summary>
        public void UpdateVersion(Spend spend)
        {
            base.UpdateVersion(spend);
            Whats = spend.Whats;
            Froms = spend.Froms;
            
        }
    }

    [Serializable]
    [XmlType("implement")]
    public sealed class Implement : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
        [XmlElement("wherewith")]
        public ActionEntityWhereWith[] Withs;
        
        /// <summary>
        /// Refreshes the base fields plus Whats and Withs, sharing the arrays.
        /// </summary>
        public void UpdateVersion(Implement implement)
        {
            base.UpdateVersion(implement);
            Whats = implement.Whats;
            Withs = implement.Withs;
            
        }
    }

    /// <summary>
    /// ButtonAction has no UpdateVersion of its own, so a call on it refreshes only the base fields
    /// and leaves Whats as it was.
    /// </summary>
    [Serializable]
    [XmlType("button_action")]
    public sealed class ButtonAction : Action
    {
        [XmlElement("what")]
        public ActionEntityWhat[] Whats;
    }
    

    // Cast helper
    public static class ActionEntityWhatCastHelper
    {
        /// <summary>
        /// Overloads for each entity family. T must derive from the receiver's base type, and a
        /// null or mismatched entity yields false with a null out value.
        /// </summary>
        public static bool Cast<T>(this ActionEntityWhat curAction, out T action) where T: ActionEntityWhat
        {
            action = curAction as T;
            if (action != null)
                return true;
            return false;
        }
        
        public static bool Cast<T>(this ActionEntityWhereFrom curAction, out T action) where T: ActionEntityWhereFrom
        {
            action = curAction as T;
            if ( action != null)
                return true;
            return false;
        }
        public static bool Cast<T>(this ActionEntityWhereWith curAction, out T action) where T: ActionEntityWhereWith
        {
            action = curAction as T;
            if ( action != null)
                return true;
            return false;
        }
    }

    //============= What (entity)
    [XmlInclude(typeof(ActionEntityWhatItem))]
    [XmlInclude(typeof(ActionEntityWhatObritra))]
    [XmlInclude(typeof(ActionEntityWhatCurrency))]
    [XmlInclude(typeof(ActionEntityWhatBuilding))]
    [XmlInclude(typeof(ActionEntityWhatDino))]
    [XmlInclude(typeof(ActionEntityWhatResBase))]
    [XmlInclude(typeof(ActionEntityWhatOffer))]
    [XmlInclude(typeof(ActionEntityWhatDaily))]
    [XmlInclude(typeof(ActionEntityWhatGoldGacha))]
    [XmlInclude(typeof(ActionEntityWhatCrystalGacha))]
    [XmlInclude(typeof(ActionEntityWhatDailyReward))]
    [XmlInclude(typeof(ActionEntityWhatInventorySlot))]
    [XmlInclude(typeof(ActionEntityWhatButton))]
    public abstract class ActionEntityWhat
    {
        /// <summary>
        /// Most subclasses add no fields: the XML type name tells which kind of entity is meant,
        /// and Name picks the specific one. Name is empty when the attribute is missing.
        /// </summary>
        [XmlAttribute("name")]
        public string Name = string.Empty; 
        /// <summary>
        /// Defaults to 1 when the amount attribute is missing.
        /// </summary>
        [XmlAttribute("amount")]
        public float Amount = 1f;
    }

    [XmlType("button")]
    public sealed class ActionEntityWhatButton : ActionEntityWhat
    {
        
    }
    /// <summary>
    /// Subtype uses WeaponType, the same enum as ActionEntityWhereWithInstrument.
    /// </summary>
    [XmlType("item")]
    public sealed class ActionEntityWhatItem : ActionEntityWhat
    {
        [XmlAttribute("subtype")]
        public WeaponType Subtype;
    }
    

    [XmlType("obritra")]
    public sealed class ActionEntityWhatObritra : ActionEntityWhat
    {
     
    }
    

    [XmlType("currency")]
    public sealed class ActionEntityWhatCurrency : ActionEntityWhat
    {
        [XmlAttribute("subtype")]
        public Currency Subtype;
        /// <summary>
        /// A free string read as written, separate from the Currency enum in Subtype.
        /// </summary>
        [XmlAttribute("local_currency")]
        public string LocalCurrency;
  
    }
    

    [XmlType("building")]
    public sealed class ActionEntityWhatBuilding : ActionEntityWhat
    {
     
    }
    

    [XmlType("dino")]
    public sealed class ActionEntityWhatDino : ActionEntityWhat
    {
        
    }
    [XmlType("rbase")]
    public sealed class ActionEntityWhatResBase : ActionEntityWhat
    {
     
    }
    

    [XmlType("offer")]
    public sealed class ActionEntityWhatOffer : ActionEntityWhat
    {
    }
    
    
    [XmlType("daily")]
    public sealed class ActionEntityWhatDaily : ActionEntityWhat
    {
    }
    

    [XmlType("gold_gacha")]
    public sealed class ActionEntityWhatGoldGacha : ActionEntityWhat
    {
    }
    

    [XmlType("crystal_gacha")]
    public sealed class ActionEntityWhatCrystalGacha : ActionEntityWhat
    {
    }
    

    [XmlType("daily_reward")]
    public sealed class ActionEntityWhatDailyReward : ActionEntityWhat
    {
    }
    

    [XmlType("inventory_slot")]
    public sealed class ActionEntityWhatInventorySlot : ActionEntityWhat
    {
    }
    
    //============= WhereFrom (extra entity)
    [XmlInclude(typeof(ActionEntityWhereFromDino))]
    [XmlInclude(typeof(ActionEntityWhereFromResBase))]
    [XmlInclude(typeof(ActionEntityWhereFromShop))]
    [XmlInclude(typeof(ActionEntityWhereFromGoldGacha))]
    [XmlInclude(typeof(ActionEntityWhereFromCrystalGacha))]
    [XmlInclude(typeof(ActionEntityWhereFromCraft))]
    [XmlInclude(typeof(ActionEntityWhereFromTake))]
    [XmlInclude(typeof(ActionEntityWhereFromDailyReward))]
    [XmlInclude(typeof(ActionEntityWhereFromOffer))]
    [XmlInclude(typeof(ActionEntityWhereFromObritra))]
    [XmlType(Namespace = "wherefrom")] // own XML namespace: What, WhereFrom and WhereWith share type names (dino, offer, ...)
    public abstract class ActionEntityWhereFrom
    {
        /// <summary>
        /// WhereFrom entities carry only a name; the subclass's XML name in the wherefrom namespace
        /// says which kind of source it is.
        /// </summary>
        [XmlAttribute("name")]
        public string Name = string.Empty;
    }

    [XmlType("dino", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromDino : ActionEntityWhereFrom
    {
 
    }
    

    [XmlType("rbase", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromResBase : ActionEntityWhereFrom
    {

    }
    

    [XmlType("shop", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromShop : ActionEntityWhereFrom
    {

    }
    

    [XmlType("gold_gacha", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromGoldGacha : ActionEntityWhereFrom
    {

    }
    

    [XmlType("crystal_gacha", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromCrystalGacha : ActionEntityWhereFrom
    {

    }
    

    [XmlType("craft", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromCraft : ActionEntityWhereFrom
    {

    }
    

    [XmlType("take", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromTake : ActionEntityWhereFrom
    {

    }
    
    [XmlType("daily_reward", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromDailyReward : ActionEntityWhereFrom
    {

    }

    [XmlType("offer", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromOffer : ActionEntityWhereFrom
    {

    }
    

    [XmlType("obritra", Namespace = "wherefrom")]
    public sealed class ActionEntityWhereFromObritra : ActionEntityWhereFrom
    {

    }

    //============= WhereWith (extra entity)
    [XmlInclude(typeof(ActionEntityWhereWithInstrument))]
    [XmlInclude(typeof(ActionEntityWhereWithCurrency))]
    [XmlInclude(typeof(ActionEntityWhereWithDino))]
    [XmlType(Namespace = "wherewith")]
    public abstract class ActionEntityWhereWith
    {
        [XmlAttribute("name")]
        public string Name = string.Empty;
    }

    [XmlType("instrument", Namespace = "wherewith")]
    public sealed class ActionEntityWhereWithInstrument : ActionEntityWhereWith
    {
        /// <summary>
        /// The same WeaponType enum as ActionEntityWhatItem.Subtype.
        /// </summary>
        [XmlAttribute("subtype")]
        public WeaponType Subtype;
    }
    

    [XmlType("currency", Namespace = "wherewith")]
    public sealed class ActionEntityWhereWithCurrency : ActionEntityWhereWith
    {
        /// <summary>
        /// Unlike the What currency type, this one has no local_currency string.
        /// </summary>
        [XmlAttribute("subtype")]
        public Currency Subtype;
    }
    

    [XmlType("dino", Namespace = "wherewith")]
    public sealed class ActionEntityWhereWithDino : ActionEntityWhereWith
    {

    }
    
    /// <summary>
    /// Two points, A and B, read from the attributes ax, ay, bx and by; any missing attribute stays
    /// 0.
    /// </summary>
    [XmlType("rect")]
    public sealed class RectCoords
    {
        [XmlAttribute("ax")]
        public float AX = 0f;
        [XmlAttribute("ay")]
        public float AY = 0f;
        [XmlAttribute("bx")]
        public float BX = 0f;
        [XmlAttribute("by")]
        public float BY = 0f;
    }

    /// <summary>
    /// Reuses the shop action types. The List fields tagged XmlElement are written as repeated
    /// add_item, add_money and add_pet elements directly inside this element, with no wrapper
    /// element around each list.
    /// </summary>
    [XmlType("aftermath_item")]
    public class Aftermath
    {
        [XmlAttribute("ui")]
        public IncindentAfterMathUI Ui;
        [XmlElement("add_item")]
        public List<ShopTemplateActionsItems> Items;
        [XmlElement("add_money")]
        public List<ShopTemplateActionsMoney> Money;
        [XmlElement("add_pet")]
        public List<ShopTemplateActionsPet> Pet;
    }
}
