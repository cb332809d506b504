/*
 * Holds one user's offer state: bought, looked, active, current, cached and expired offers plus
 * the first launch time. The state is saved as XML under the app's persistent data.
 * LoadFromPersistentData asks LoadSaveHelper for a usable current or old file, writes a default
 * file when none is found, then deserializes it. SaveCurrentUserOffers writes through the same
 * helper with a backup, and DeleteCurrentOffers removes both the current and the old file.
 * GetOffer searches only the cached timed offers, subscriptions and auto-offer lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Survival.Interface.Game.Offer;
using UnityEngine;
using System.Xml.Serialization;
using System.Linq;

namespace Survival.Interface.Game.Offer
{
    [Serializable]
    [XmlType("current_user_offers")]
    public class CurrentUserOffers
    {
        [XmlAttribute("version")]
        public int Version = 0;

        [XmlArray("buyed_offers")]
        public Offer[] BuyedOffers;

        [XmlArray("looked_offers")]
        public Offer[] LookedOffers;

        [XmlArray("active_auto_offers")] 
        public AutoOffer[] ActiveAutoOffers;

        [XmlArray("current_offers")]
        public TimedOffer[] CurrentTimedOffers;

        [XmlArray("current_subscriptions")]
        public Subscription[] CurrentSubscriptions;

        [XmlArray("cached_timed_offers")]
        public TimedOffer[] CachedTimedOffers;

        [XmlArray("auto_offers")] 
        public IndividualOffersCollection[] CachedAutoOfferLists;

        [XmlArray("cached_subscriptions")] 
        public Subscription[] CachedSubscriptions;

        [XmlArray("expired_offers")]
        public Offer[] ExpiredOffers;

        [XmlElement("first_launch")]
        public DateTime FirstLaunch = DateTime.MinValue;



        /// <summary>
        /// Only the bought, looked, active-auto and expired arrays are created empty. The other
        /// arrays stay null, so the default file omits them.
        /// </summary>
        protected static void NewTestCollections(string path)
        {
            var offer = new CurrentUserOffers();


            offer.BuyedOffers = new Offer[0];
            offer.LookedOffers = new Offer[0];
            offer.ActiveAutoOffers = new AutoOffer[0];

            offer.ExpiredOffers = new Offer[0];


            XmlSerializer ser = new XmlSerializer(typeof(CurrentUserOffers), new XmlRootAttribute("current_user_offers"));
            TextWriter tw = new StreamWriter(path, false); // нужно новую сериализовать
            ser.Serialize(tw, offer);
            tw.Close();
        }
        public static CurrentUserOffers LoadFromPersistentData(string path)
        {
            XmlSerializer ser = new XmlSerializer(typeof(CurrentUserOffers), new XmlRootAttribute("current_user_offers"));
            DirectoryInfo dir = new DirectoryInfo(path);
            if (!dir.Exists)
                dir.Create();
            // The out argument replaces path, which held the directory, with the file path chosen
            // by the helper. When the helper returns false, the default file is written to that
            // path and is then read back below.
            if (!LoadSaveHelper.CheckCurrentAndOld("data/currentOffers", out path, ser))
                NewTestCollections(path);
            
            using (var xr = System.Xml.XmlReader.Create(path))
            {
                return (CurrentUserOffers)ser.Deserialize(xr);
            }
        }
        /// <summary>
        /// Returns true only when the stored version is strictly lower. For example, user 2 against
        /// catalog 3 gives true, and 3 against 3 gives false.
        /// </summary>
        public static bool CheckVersion(CurrentUserOffers userOffers, OffersCollections offers)
        {
            if (userOffers.Version < offers.Version)
                return true;
            return false;
        }
        public static void SaveCurrentUserOffers(CurrentUserOffers offers)
        {
            LoadSaveHelper.SaveWithBackup<CurrentUserOffers>("current_user_offers", offers, "data/currentOffers");
        }
        public static void DeleteCurrentOffers()
        {
            // A missing file is skipped, so the method can run when nothing was ever saved.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/data/currentOffers.xml");
            if (file.Exists)
                file.Delete();
            file = new FileInfo(Application.persistentDataPath + "/data/currentOffersOld.xml");
            if (file.Exists)
                file.Delete();
        }

        /// <summary>
        /// All three cached sources must be non-null, because each one is enumerated with no check.
        /// </summary>
        public Offer GetOffer(string name)
        {
            var offerList = new List<Offer>();

            foreach (var offer in CachedTimedOffers)
                offerList.Add(offer);

            List<Offer> offers = offerList;

            foreach (var offer in CachedSubscriptions)
                offers.Add(offer);

            // Offer does not override Equals, so Union removes only repeated references here and
            // in the auto-offer merge below. Two distinct offers with the same Name both stay in
            // the list.
            offers =offers.Union(offers).ToList();

            foreach (var autoOfferCollection in CachedAutoOfferLists)
            {
                List<Offer> autoOffers = new List<Offer>();
                foreach (var autoOffer in autoOfferCollection.IndividualAutoOffers)
                    autoOffers.Add(autoOffer);

                offers = offers.Union(autoOffers).ToList();
            }

            // Timed offers come first, then subscriptions, then auto offers, so the first offer
            // with a matching name wins in that order. Returns null when no offer has that name.
            return offers.Find(item => item.Name == name);
        }
    }
}
