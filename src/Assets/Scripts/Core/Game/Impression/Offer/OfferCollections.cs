/*
 * Defines the offer model used both by the shipped catalog and by saved user state. The abstract
 * Offer holds the pricing, display, reward, ads and timing data, and each subclass maps to its own
 * XML type name. UpdateOfferVersion copies definition fields from a catalog offer onto a stored
 * one. It keeps the per-user progress inside ads, timing and chain data whenever the stored object
 * already existed. OffersCollections is the catalog root, loaded from a Unity Resources text
 * asset, and its Version is compared with the stored user version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System.Linq;

namespace Survival.Interface.Game.Offer
{
    /// <summary>
    /// These registrations let XmlSerializer write and read the subclasses through arrays typed as
    /// Offer, tagging each element with its XmlType name.
    /// </summary>
    [XmlInclude(typeof(TimedOffer))]
    [XmlInclude(typeof(AutoOffer))]
    [XmlInclude(typeof(Subscription))]
    public abstract class Offer
    {
        [XmlElement("interface")]
        public InterfaceParams InterfaceParams;
        [XmlAttribute("name")]
        public string Name;
        [XmlAttribute("one_buy")]
        public bool OneBuy;
        [XmlAttribute("one_vision")]
        public bool OneVision;
        [XmlAttribute("weight")]
        public float Weight;
        [XmlAttribute("cost_old")]
        public float OldCost;
        [XmlAttribute("active_now")]
        public bool ActiveNow;
        [XmlAttribute("currency")]
        public Currency Currency;
        [XmlAttribute("cost")]
        public float Cost;
        [XmlAttribute("isnoads")]
        public bool IsNoAds;
        /// <summary>
        /// Sort is written as the sort attribute only when it has a value, and it stays null when
        /// the attribute is absent on read.
        /// </summary>
        [XmlIgnore]
        public int? Sort = null;
        [XmlAttribute("sort")]
        public int SortXml { get { return Sort ?? 0; } set { Sort = value; } }
        public bool ShouldSerializeSortXml() { return Sort.HasValue; }

        [XmlElement("period")]
        public AdsProperty AdsProperty;
        [XmlElement("valuable")]
        public RewardCollection ValuableRewards;
        [XmlElement("simple")]
        public RewardCollection SimpleRewards;
        [XmlElement("times")]
        public OfferTimeParams TimeParams;
        [XmlElement("card")]
        public Card Card;

        public void UpdateOfferVersion(Offer offer)
        {
            // The stored offer takes the catalog offer's InterfaceParams object itself, so from
            // here both offers share it.
            InterfaceParams = offer.InterfaceParams;
            if (offer.InterfaceParams != null && InterfaceParams == null)
                InterfaceParams = new InterfaceParams();

            if (InterfaceParams != null)
            {
                InterfaceParams.ImagePath = offer.InterfaceParams.ImagePath;
                InterfaceParams.AwardsUi = offer.InterfaceParams.AwardsUi;
                InterfaceParams.OfferText = offer.InterfaceParams.OfferText;
                InterfaceParams.InterfaceVariant = offer.InterfaceParams.InterfaceVariant;
            }
            // The card, the prices, the currency and the sort value are replaced outright, and a
            // null in the incoming offer clears them here too.
            Card = offer.Card;
            Weight = offer.Weight;
            OldCost = offer.OldCost;
            Currency = offer.Currency;
            Cost = offer.Cost;
            Sort = offer.Sort;


            // A new AdsProperty is created only when the incoming offer has one and this offer
            // does not. It is seeded with CurrentCount equal to Count and with the incoming
            // timers. If this offer already has one, its CurrentCount, SetTime, ResetTime and
            // DelayStop are kept. For example, stored CurrentCount 2 with incoming Count 8 ends
            // with Count 8 and CurrentCount still 2.
            if (offer.AdsProperty != null && AdsProperty == null)
            {
                AdsProperty = new AdsProperty();
                AdsProperty.CurrentCount = offer.AdsProperty.Count;//always right
                AdsProperty.SetTime = offer.AdsProperty.SetTime;
                AdsProperty.ResetTime = offer.AdsProperty.ResetTime;
                AdsProperty.DelayStop = offer.AdsProperty.DelayStop;
            }
            // No ads settings in the catalog offer removes them from the stored offer, along with
            // their progress.
            if (offer.AdsProperty == null)
                AdsProperty = null;
            if (AdsProperty != null)
            {
                AdsProperty.Count = offer.AdsProperty.Count;//always right
                AdsProperty.Delay = offer.AdsProperty.Delay;
                AdsProperty.Period = offer.AdsProperty.Period;
            }
            // The reward collections are shared by reference with the catalog offer, just as the
            // card is.
            ValuableRewards = offer.ValuableRewards;
            SimpleRewards = offer.SimpleRewards;
            // Follows the same rule as the ads settings. ActualStartTime is copied only when
            // TimeParams is newly created, and the four schedule fields below are refreshed every
            // time.
            if (offer.TimeParams != null && TimeParams == null)
            {
                TimeParams = new OfferTimeParams();
                TimeParams.ActualStartTime = offer.TimeParams.ActualStartTime;
            }
            if (offer.TimeParams == null)
                TimeParams = null;
            if (TimeParams != null)
            {
                TimeParams.AfterStart = offer.TimeParams.AfterStart;
                TimeParams.EndTime = offer.TimeParams.EndTime;
                TimeParams.StartTime = offer.TimeParams.StartTime;
                TimeParams.Duration = offer.TimeParams.Duration;
            }
        }
    }

    [XmlType("timed")]
    public sealed class TimedOffer : Offer
    {
        [XmlElement("chains")] 
        public ChainParams ChainParams;

        /// <summary>
        /// This is an overload, not an override. A call through an Offer-typed reference binds at
        /// compile time to the base method and skips the chain update.
        /// </summary>
        public void UpdateOfferVersion(TimedOffer offer)
        {
            base.UpdateOfferVersion(offer);
            // ChainName and CurrentChainTime are seeded only when the chain is new. Afterwards
            // only TimeMax and TimeMin follow the catalog.
            if (offer.ChainParams != null && ChainParams == null)
            {
                ChainParams = new ChainParams();
                ChainParams.ChainName = offer.ChainParams.ChainName;
                ChainParams.CurrentChainTime = offer.ChainParams.CurrentChainTime;
            }

            if (offer.ChainParams == null)
                ChainParams = null;
            if (ChainParams != null)
            {
                ChainParams.TimeMax = offer.ChainParams.TimeMax;
                ChainParams.TimeMin = offer.ChainParams.TimeMin;
            }
        }
    }
    /// <summary>
    /// Adds no members. It differs from other offers only by its XML type name.
    /// </summary>
    [XmlType("auto")]
    public sealed class AutoOffer : Offer
    {
        
    }
    [XmlType("subscription")]
    public sealed class Subscription : Offer
    {
        [XmlElement("chains")] 
        public ChainParams ChainParams;


        /// <summary>
        /// Applies the same chain rules as TimedOffer, and the same overload binding applies.
        /// </summary>
        public void UpdateOfferVersion(Subscription offer)
        {
            base.UpdateOfferVersion(offer);
            if (offer.ChainParams != null && ChainParams == null)
            {
                ChainParams = new ChainParams();
                ChainParams.ChainName = offer.ChainParams.ChainName;
                ChainParams.CurrentChainTime = offer.ChainParams.CurrentChainTime;
            }

            if (offer.ChainParams == null)
                ChainParams = null;
            if (ChainParams != null)
            {
                ChainParams.TimeMax = offer.ChainParams.TimeMax;
                ChainParams.TimeMin = offer.ChainParams.TimeMin;
            }
        }
    }

    /// <summary>
    /// A named list of auto offers with DownTimeMin and DownTimeMax bounds. NextStart stays
    /// DateTime.MinValue until it is set or read from XML.
    /// </summary>
    [XmlType("auto_offer_list")]
    public class IndividualOffersCollection
    {
        [XmlElement("Offer")]
        public List<AutoOffer> IndividualAutoOffers;
        [XmlAttribute("Down_time_max")]
        public float DownTimeMax;
        [XmlAttribute("Down_time_min")]
        public float DownTimeMin;
        [XmlAttribute("Name")]
        public string Name;

        [XmlAttribute("next_start")]
        public DateTime NextStart = DateTime.MinValue;

    }
    [XmlType("offer_collections")]
    public class OffersCollections
    {

        [XmlAttribute("version")]
        public int Version = 0;
        [XmlAttribute("after_start")]
        public float AfterStart = 0;

        [XmlArray("auto_offers")]
        public IndividualOffersCollection[] AutoOfferLists;
        [XmlArray("common_date_offer")]
        public TimedOffer[] CommonDateOffers;  
        [XmlArray("subscriptions")]
        public Subscription[] Subscriptions;

        /// <summary>
        /// Returns the first list whose Name matches, or null when none does. AutoOfferLists must
        /// be non-null, because ToList throws on null.
        /// </summary>
        public IndividualOffersCollection this[string Name]
        {
            get
            {
                return AutoOfferLists.ToList().Find(x => x.Name == Name);
            }
        }

        /// <summary>
        /// Builds a sample catalog with AfterStart 700: two unnamed auto-offer lists, each holding
        /// one ads-priced offer named Offer1, and one gold-priced timed offer named Offer2.
        /// </summary>
        private static void NewTestCollections(string path)
        {
            

            var newCol = new OffersCollections();
            newCol.AfterStart = 700;
            newCol.AutoOfferLists = new IndividualOffersCollection[2];
            newCol.AutoOfferLists[0] = new IndividualOffersCollection();
            newCol.AutoOfferLists[0].IndividualAutoOffers = new List<AutoOffer>(1);
            newCol.AutoOfferLists[0].IndividualAutoOffers.Add(new AutoOffer
            {
                Cost = 10,
                Currency = Currency.ADS,
                AdsProperty = new AdsProperty { Count = 5, Delay = 105324, Period = 464854 },
                InterfaceParams = new InterfaceParams { AwardsUi = AwardInterfaceType.Base, ImagePath = "kirk", OfferText = "#BLABLABLA" },
                ValuableRewards = new RewardCollection
                {
                    Items = new[]
                    {
                        new ShopTemplateActionsItems("kirk", 2, false),new ShopTemplateActionsItems("hammer", 2, false) 
                    }

                },
                OneVision = true,
                OneBuy = true,
                OldCost = 700,
                Weight = 1,
                Name = "Offer1"
            });
            newCol.AutoOfferLists[1] = new IndividualOffersCollection();
            newCol.AutoOfferLists[1].IndividualAutoOffers = new List<AutoOffer>(1);
            newCol.AutoOfferLists[1].IndividualAutoOffers.Add(new AutoOffer
            {
                Cost = 10,
                Currency = Currency.ADS,
                AdsProperty = new AdsProperty { Count = 5, Delay = 105324, Period = 464854 },
                InterfaceParams = new InterfaceParams { AwardsUi = AwardInterfaceType.Base, ImagePath = "kirk", OfferText = "#BLABLABLA" },
                ValuableRewards = new RewardCollection
                {
                    Items = new[]
                    {
                        new ShopTemplateActionsItems("kirk", 2, false),new ShopTemplateActionsItems("hammer", 2, false) 
                    }

                },
                OneVision = true,
                OneBuy = true,
                OldCost = 700,
                Weight = 1,
                Name = "Offer1"
            });
            newCol.CommonDateOffers = new[] {
                new TimedOffer{
                    Cost = 10,
                    Currency = Currency.GOLD,
                    InterfaceParams = new InterfaceParams
                    {
                        AwardsUi = AwardInterfaceType.Base,
                        ImagePath = "kirk",
                        OfferText = "BLABLABLA"
                    },
                    ValuableRewards = new RewardCollection
                    {
                        Items = new[]
                        {
                            new ShopTemplateActionsItems
                            {
                                amount = 2,
                                name = "kirk",
                                Weight = 3
                            },
                            new ShopTemplateActionsItems
                            {
                                amount = 2,
                                name = "hammer",
                                Weight = 3,
                            }
                        }
                    },
                    OneVision = true,
                    OneBuy = true,
                    OldCost = 700,
                    Weight = 1,
                    Name = "Offer2"
                } };


            XmlSerializer ser = new XmlSerializer(typeof(OffersCollections), new XmlRootAttribute("offer_collections"));
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "sdata");

            if (!dir.Exists)
                dir.Create();
            // The path gets an "s" prefix with no separator. For example, "data/offers.xml"
            // becomes persistentDataPath + "sdata/offers.xml", which lies in the directory created
            // above.
            TextWriter tw = new StreamWriter(Application.persistentDataPath + "s" + path, false); // нужно новую сериализовать
            ser.Serialize(tw, newCol);
            tw.Close();
        }
        public static OffersCollections LoadFromTextAsset(string path)
        {
            // Resources.Load returns null when no text asset exists at path, so the asset must
            // exist before txt.text is read.
            TextAsset txt = Resources.Load<TextAsset>(path);
            XmlSerializer ser = new XmlSerializer(typeof(OffersCollections), new XmlRootAttribute("offer_collections"));
            return ser.Deserialize(new StringReader(txt.text)) as OffersCollections;
        }
    }
}
