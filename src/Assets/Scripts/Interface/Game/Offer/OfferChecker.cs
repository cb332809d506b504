/*
 * Init runs one check at once and then one every five seconds; each pass needs network time. A
 * pass refreshes the cached copies when the catalogue changes, relinks the current lists to them,
 * ends expired offers and starts due ones, pays out due card intervals, saves only when something
 * changed, and updates HasOffers and the button and indicator. The offer window reads the result
 * through GetCurrentOffers and reports back through LookOffer and BuyOffer. All of this works on
 * the single CurrentUserOffers object behind State, with offers matched by Name and the current
 * lists holding the cached objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Obritra;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Survival.Interface.Game.Offer
{
    // Schedules the offers of ParseObjects.Offers into the user's state (ParseObjects.CurrentUserOffers) on network time:
    // timed offers and subscriptions by their dates and chains, auto offers one per list after a random down time;
    // cards of bought offers give their later intervals when due.
    public class OfferChecker : MonoBehaviour
    {
        /// <summary>
        /// Seconds between checks; the timer runs on unscaled time, so pausing the game does not
        /// stop them.
        /// </summary>
        private const float CheckPeriod = 5f;

        /// <summary>
        /// Set in both Awake and Init; the offer window and boxes reach the checker through it.
        /// </summary>
        public static OfferChecker Instance;

        /// <summary>
        /// True while GetCurrentOffers returns any offer; UpdateButtons sets it after every check,
        /// look and purchase.
        /// </summary>
        public BoolReactiveProperty HasOffers = new BoolReactiveProperty(false);
        public Sprite BoxWithCheckSprite;
        public Sprite BoxWithoutCheckSprite;
        /// <summary>
        /// Assigned from outside; UpdateButtons skips each one while it is null.
        /// </summary>
        [HideInInspector] public GameObject OfferIndicatorObject;
        [HideInInspector] public GameObject OfferButtonObject;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        /// <summary>
        /// Read afresh on each use, so a state object replaced inside ParseObjects is picked up by
        /// the next call.
        /// </summary>
        private static CurrentUserOffers State
        {
            get { return ParseObjects.instance.CurrentUserOffers; }
        }

        private void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            Instance = this;
            // Disposing the old subscription first keeps a repeated Init from running two timers
            // side by side.
            _disposables.Clear();
            // One check right away, so the state is current before the first five seconds pass.
            CheckOffers();
            Observable.Interval(TimeSpan.FromSeconds(CheckPeriod), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(x => CheckOffers()).AddTo(_disposables);
        }

        private void OnDestroy()
        {
            _disposables.Clear();
        }

        public Offer GetOffer(string name)
        {
            return State.GetOffer(name);
        }

        // the offers that can be shown now, only on network time
        public List<Offer> GetCurrentOffers()
        {
            if (!MyNetworkTime.Instance.isNetworkTime)
            {
                return new List<Offer>();
            }
            CurrentUserOffers state = State;
            // Timed offers, then subscriptions, then auto offers, ordered by Sort with a missing
            // Sort last; OrderBy is stable, so equal Sort values keep that group order.
            return state.CurrentTimedOffers.Cast<Offer>().Concat(state.CurrentSubscriptions).Concat(state.ActiveAutoOffers)
                .OrderBy(x => x.Sort ?? int.MaxValue).ToList();
        }

        // the rewards of a card for one interval (0 is given at the purchase)
        public void CheckCard(Offer offer, int interval, out ShopTemplateActionsItems[] items,
            out ShopTemplateActionsMoney[] money, out ShopTemplateActionsPet[] pets)
        {
            // Each reward kind is filtered on IntervalNumber, and a null array counts as empty;
            // for interval 2 only the entries marked 2 come back.
            items = Array.FindAll(Safe(offer.Card.Items), x => x.IntervalNumber == interval);
            money = Array.FindAll(Safe(offer.Card.Money), x => x.IntervalNumber == interval);
            pets = Array.FindAll(Safe(offer.Card.Pet), x => x.IntervalNumber == interval);
        }

        /// <summary>
        /// Ad offers with a positive Period end at ResetTime, offers without TimeParams never end,
        /// and the rest end at the earlier of EndTime and ActualStartTime plus Duration. Example:
        /// started now with Duration 86400 and EndTime ten days away, the offer ends one day from
        /// now.
        /// </summary>
        public DateTime GetEndTime(Offer offer)
        {
            if (offer.AdsProperty != null && offer.AdsProperty.Period > 0)
            {
                return offer.AdsProperty.ResetTime;
            }
            if (offer.TimeParams == null)
            {
                return DateTime.MaxValue;
            }
            DateTime end = offer.TimeParams.EndTime;
            if (offer.TimeParams.Duration.HasValue)
            {
                DateTime durationEnd = offer.TimeParams.ActualStartTime.AddSeconds(offer.TimeParams.Duration.Value);
                if (durationEnd < end)
                {
                    end = durationEnd;
                }
            }
            return end;
        }

        public bool IsLooked(Offer offer)
        {
            // Looks are matched by name, not by object.
            return State.LookedOffers.Any(x => x.Name == offer.Name);
        }

        public void LookOffer(Offer offer)
        {
            if (IsLooked(offer))
            {
                return;
            }
            // The array is rebuilt with the offer appended, then saved, and the indicator is
            // refreshed.
            State.LookedOffers = State.LookedOffers.Append(offer).ToArray();
            SaveAllOffers();
            UpdateButtons();
        }

        public void BuyOffer(Offer offer)
        {
            CurrentUserOffers state = State;
            DateTime now = MyNetworkTime.Instance.GetTimeUTC();
            // The card starts counting its intervals now; interval 0 is marked claimed because its
            // rewards come with the purchase itself.
            if (offer.Card != null)
            {
                offer.Card.CardStart = now;
                offer.Card.ClaimedIntervals = new List<int> { 0 };
            }
            // A repeat purchase replaces the earlier entry of the same name, so there is one entry
            // per name.
            state.BuyedOffers = state.BuyedOffers.Where(x => x.Name != offer.Name).Append(offer).ToArray();
            // One-buy and auto offers leave every current list at once and go through EndOffer,
            // which starts their chain or list wait; other offers stay on sale.
            if (offer.OneBuy || offer is AutoOffer)
            {
                state.CurrentTimedOffers = state.CurrentTimedOffers.Where(x => x.Name != offer.Name).ToArray();
                state.CurrentSubscriptions = state.CurrentSubscriptions.Where(x => x.Name != offer.Name).ToArray();
                state.ActiveAutoOffers = state.ActiveAutoOffers.Where(x => x.Name != offer.Name).ToArray();
                EndOffer(offer, now);
            }
            // The purchase is recorded as an action at the player's position only while the island
            // scene exists.
            if (SceneIsland.instance != null)
            {
                AtomicActionChecker.AddAction(new AtomicImplement
                {
                    Position = new Coordinate
                    {
                        X = SceneIsland.instance.player.position.x,
                        Z = SceneIsland.instance.player.position.z
                    },
                    Time = now,
                    What = new ActionEntityWhatOffer { Name = offer.Name, Amount = 1 }
                });
            }
            SaveAllOffers();
            UpdateButtons();
        }

        public void SaveAllOffers()
        {
            // Writes the shared state back through ParseObjects' property; every change path in
            // this class ends here.
            ParseObjects.instance.CurrentUserOffers = State;
        }

        private void CheckOffers()
        {
            // Without network time nothing is scheduled, but the buttons still update, and they go
            // off because GetCurrentOffers is then empty.
            if (!MyNetworkTime.Instance.isNetworkTime)
            {
                UpdateButtons();
                return;
            }
            CurrentUserOffers state = State;
            OffersCollections offers = ParseObjects.instance.Offers;
            DateTime now = MyNetworkTime.Instance.GetTimeUTC();
            bool changed = false;
            // FirstLaunch is fixed on the first networked check, and every AfterStart delay counts
            // from it.
            if (state.FirstLaunch == DateTime.MinValue)
            {
                state.FirstLaunch = now;
                changed = true;
            }
            // The cache is rebuilt when CheckVersion reports a change, or when it is empty while
            // the catalogue has offers.
            if (CurrentUserOffers.CheckVersion(state, offers) || !AllCached(state).Any() && AllOffers(offers).Any())
            {
                UpdateOfferVersion(state, offers);
                changed = true;
            }
            // Runs on every pass, not only after a merge, because the scheduling below compares
            // offers by reference.
            Relink(state);
            // No offer starts or ends until the catalogue's AfterStart seconds have passed since
            // FirstLaunch; with AfterStart 600, nothing is scheduled in the first ten minutes.
            // Card claims still run.
            if (now >= state.FirstLaunch.AddSeconds(offers.AfterStart))
            {
                state.CurrentTimedOffers = CheckTimed(state.CachedTimedOffers, state.CurrentTimedOffers, now, ref changed);
                state.CurrentSubscriptions = CheckTimed(state.CachedSubscriptions, state.CurrentSubscriptions, now, ref changed);
                CheckAutoOffers(state, now, ref changed);
            }
            // Claims count as changes, so the new ClaimedIntervals get saved.
            changed |= ClaimCards(state, now);
            if (changed)
            {
                SaveAllOffers();
            }
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            List<Offer> offers = GetCurrentOffers();
            HasOffers.Value = offers.Count > 0;
            // The offer button is switched only while tutorialQuest is set; the indicator shows
            // while any current offer is still unlooked.
            if (OfferButtonObject != null && MyPlayer.instance.tutorial.tutorialQuest)
            {
                OfferButtonObject.SetActive(HasOffers.Value);
            }
            if (OfferIndicatorObject != null)
            {
                OfferIndicatorObject.SetActive(offers.Any(x => !IsLooked(x)));
            }
        }

        // the user's copies follow a new version of the catalogue: kept offers take its values, new ones are added
        private static void UpdateOfferVersion(CurrentUserOffers state, OffersCollections offers)
        {
            // Each list follows the catalogue's order. Cached offers of the same name are updated
            // in place, new names come in as the catalogue's objects, and names gone from the
            // catalogue are dropped.
            state.CachedTimedOffers = Merge(state.CachedTimedOffers, offers.CommonDateOffers, x => x.Name,
                (old, fresh) => KeepCard(old, () => old.UpdateOfferVersion(fresh))).ToArray();
            state.CachedSubscriptions = Merge(state.CachedSubscriptions, offers.Subscriptions, x => x.Name,
                (old, fresh) => KeepCard(old, () => old.UpdateOfferVersion(fresh))).ToArray();
            state.CachedAutoOfferLists = Merge(state.CachedAutoOfferLists, offers.AutoOfferLists, x => x.Name,
                (old, fresh) =>
                {
                    // Auto lists keep their own object and NextStart and take only the down times
                    // and a merge of their offers.
                    old.DownTimeMin = fresh.DownTimeMin;
                    old.DownTimeMax = fresh.DownTimeMax;
                    old.IndividualAutoOffers = Merge(old.IndividualAutoOffers, fresh.IndividualAutoOffers, x => x.Name,
                        (a, b) => KeepCard(a, () => a.UpdateOfferVersion(b)));
                }).ToArray();
            // Storing the version lets CheckVersion tell whether the next catalogue is new.
            state.Version = offers.Version;
        }

        // a new version's card keeps the progress of a bought one
        private static void KeepCard(Offer offer, System.Action update)
        {
            // The card from before the update is held; if the offer has a card both before and
            // after, its start and claimed intervals carry over.
            Card card = offer.Card;
            update();
            if (card != null && offer.Card != null)
            {
                offer.Card.CardStart = card.CardStart;
                offer.Card.ClaimedIntervals = card.ClaimedIntervals;
            }
        }

        private static List<T> Merge<T>(IEnumerable<T> cached, IEnumerable<T> fresh, Func<T, string> name, Action<T, T> update)
            where T : class
        {
            // A null cache or catalogue counts as empty; with duplicate names, Find takes the
            // first cached match.
            List<T> old = (cached ?? Enumerable.Empty<T>()).ToList();
            List<T> result = new List<T>();
            foreach (T item in fresh ?? Enumerable.Empty<T>())
            {
                T kept = old.Find(x => name(x) == name(item));
                if (kept != null)
                {
                    update(kept, item);
                }
                // An unmatched catalogue entry is added as it is and becomes the cached object
                // from then on.
                result.Add(kept ?? item);
            }
            return result;
        }

        // after loading, the current and bought offers are the cached objects of the same name again
        private static void Relink(CurrentUserOffers state)
        {
            List<Offer> cached = AllCached(state).ToList();
            // Current offers whose name has no cached object, or whose cached object is of another
            // type, are dropped; bought offers keep their own object when nothing in the cache
            // matches.
            state.CurrentTimedOffers = state.CurrentTimedOffers.Select(x => cached.Find(c => c.Name == x.Name) as TimedOffer)
                .Where(x => x != null).ToArray();
            state.CurrentSubscriptions = state.CurrentSubscriptions.Select(x => cached.Find(c => c.Name == x.Name) as Subscription)
                .Where(x => x != null).ToArray();
            state.ActiveAutoOffers = state.ActiveAutoOffers.Select(x => cached.Find(c => c.Name == x.Name) as AutoOffer)
                .Where(x => x != null).ToArray();
            state.BuyedOffers = state.BuyedOffers.Select(x => cached.Find(c => c.Name == x.Name) ?? x).ToArray();
        }

        private static IEnumerable<Offer> AllCached(CurrentUserOffers state)
        {
            // Every cached offer across the three collections, with auto offers taken from each
            // list; a list without offers adds none.
            return state.CachedTimedOffers.Cast<Offer>().Concat(state.CachedSubscriptions)
                .Concat(state.CachedAutoOfferLists.SelectMany(x => x.IndividualAutoOffers ?? new List<AutoOffer>()));
        }

        private static IEnumerable<Offer> AllOffers(OffersCollections offers)
        {
            // The same walk over the catalogue, with null arrays treated as empty.
            return Safe(offers.CommonDateOffers).Cast<Offer>().Concat(Safe(offers.Subscriptions))
                .Concat(Safe(offers.AutoOfferLists).SelectMany(x => x.IndividualAutoOffers ?? new List<AutoOffer>()));
        }

        private T[] CheckTimed<T>(T[] cached, T[] current, DateTime now, ref bool changed) where T : Offer
        {
            List<T> result = new List<T>();
            foreach (T offer in current)
            {
                // Offers past GetEndTime are ended and left out; the rest stay current.
                if (now > GetEndTime(offer))
                {
                    EndOffer(offer, now);
                    changed = true;
                }
                else
                {
                    result.Add(offer);
                }
            }
            foreach (T offer in cached)
            {
                // A cached offer starts only if it is not already current, not closed by purchase
                // or expiry, and inside its time window.
                if (result.Contains(offer) || IsClosed(offer) || !CanStart(offer, now))
                {
                    continue;
                }
                ChainParams chain = GetChain(offer);
                // A chained offer waits until the chain's CurrentChainTime and while another offer
                // of the same chain is current, and result grows inside this loop, so a chain
                // shows one offer at a time.
                if (chain != null && (now < chain.CurrentChainTime || result.Any(x => GetChain(x) != null && GetChain(x).ChainName == chain.ChainName)))
                {
                    continue;
                }
                if (offer.TimeParams != null)
                {
                    // ActualStartTime is the base that GetEndTime adds Duration to.
                    offer.TimeParams.ActualStartTime = now;
                }
                result.Add(offer);
                changed = true;
            }
            return result.ToArray();
        }

        private void CheckAutoOffers(CurrentUserOffers state, DateTime now, ref bool changed)
        {
            List<AutoOffer> active = new List<AutoOffer>();
            // Expired auto offers are ended first, which sets their list's NextStart.
            foreach (AutoOffer offer in state.ActiveAutoOffers)
            {
                if (now > GetEndTime(offer))
                {
                    EndOffer(offer, now);
                    changed = true;
                }
                else
                {
                    active.Add(offer);
                }
            }
            foreach (IndividualOffersCollection list in state.CachedAutoOfferLists)
            {
                List<AutoOffer> offers = list.IndividualAutoOffers ?? new List<AutoOffer>();
                List<AutoOffer> free = offers.Where(x => !IsClosed(x) && CanStart(x, now)).ToList();
                // A list is skipped before its NextStart, when none of its offers can start, or
                // while one of its offers is active, so each list has at most one active offer;
                // the Contains test relies on Relink.
                if (now < list.NextStart || free.Count == 0 || active.Any(offers.Contains))
                {
                    continue;
                }
                AutoOffer offer = PickByWeight(free);
                // An ad offer starts a fresh run: the full Count of views, no delay, and a reset
                // Period seconds away, which GetEndTime uses as its end.
                if (offer.AdsProperty != null)
                {
                    offer.AdsProperty.SetTime = now;
                    offer.AdsProperty.CurrentCount = offer.AdsProperty.Count;
                    offer.AdsProperty.DelayStop = now;
                    offer.AdsProperty.ResetTime = now.AddSeconds(offer.AdsProperty.Period);
                }
                if (offer.TimeParams != null)
                {
                    offer.TimeParams.ActualStartTime = now;
                }
                active.Add(offer);
                changed = true;
            }
            // Offers not ended above stay active, together with the ones just started.
            state.ActiveAutoOffers = active.ToArray();
        }

        private static AutoOffer PickByWeight(List<AutoOffer> offers)
        {
            // Rolls in [0, total weight] and subtracts weights in order. Example: weights 1 and 3
            // with roll 2.5 give 2.5-1=1.5, then 1.5-3 drops below zero, so the second offer is
            // picked. All weights zero give roll 0 and the first offer.
            float roll = Random.Range(0f, offers.Sum(x => x.Weight));
            foreach (AutoOffer offer in offers)
            {
                roll -= offer.Weight;
                if (roll <= 0)
                {
                    return offer;
                }
            }
            // Fallback to the last offer when the subtractions never bring roll to zero or below.
            return offers[offers.Count - 1];
        }

        // an offer leaves the screen: one-vision offers never come back, its chain and auto list wait before the next
        private void EndOffer(Offer offer, DateTime now)
        {
            CurrentUserOffers state = State;
            // Only one-vision offers go into ExpiredOffers, once per name; IsClosed then keeps
            // them from starting again.
            if (offer.OneVision && Safe(state.ExpiredOffers).All(x => x.Name != offer.Name))
            {
                state.ExpiredOffers = Safe(state.ExpiredOffers).Append(offer).ToArray();
            }
            ChainParams chain = GetChain(offer);
            if (chain != null)
            {
                // One random wait is drawn and set on every cached offer of the chain, so all its
                // members share the same next time.
                DateTime next = now.AddSeconds(Random.Range(chain.TimeMin, chain.TimeMax));
                foreach (Offer other in AllCached(state))
                {
                    ChainParams otherChain = GetChain(other);
                    if (otherChain != null && otherChain.ChainName == chain.ChainName)
                    {
                        otherChain.CurrentChainTime = next;
                    }
                }
            }
            foreach (IndividualOffersCollection list in state.CachedAutoOfferLists)
            {
                if (list.IndividualAutoOffers != null && list.IndividualAutoOffers.Any(x => x.Name == offer.Name))
                {
                    // Each auto list that holds this name gets a new random NextStart between its
                    // down time bounds.
                    list.NextStart = now.AddSeconds(Random.Range(list.DownTimeMin, list.DownTimeMax));
                }
            }
        }

        private bool ClaimCards(CurrentUserOffers state, DateTime now)
        {
            // Claims wait until the island scene and the reward panel exist, since each due
            // interval opens the reward panel.
            if (SceneIsland.instance == null || RewardPanel.Instance == null)
            {
                return false;
            }
            bool claimed = false;
            foreach (Offer offer in state.BuyedOffers.Where(x => x.Card != null).ToList())
            {
                Card card = offer.Card;
                if (card.ClaimedIntervals == null)
                {
                    card.ClaimedIntervals = new List<int>();
                }
                // The interval count is Quantity, or else one more than the highest IntervalNumber
                // among the rewards, or 1 when there are none; rewards at intervals 0 and 2 give
                // 3.
                int count = card.Quantity ?? Safe(card.Items).Cast<ShopTemplateAction>().Concat(Safe(card.Money)).Concat(Safe(card.Pet))
                    .Select(x => x.IntervalNumber + 1).DefaultIfEmpty(1).Max();
                for (int i = 0; i < count; i++)
                {
                    // Interval i is due IntervalDuration*i seconds after CardStart, and each is
                    // claimed once; with 86400, interval 2 is due two days after purchase.
                    if (card.ClaimedIntervals.Contains(i) || now < card.CardStart.AddSeconds(card.IntervalDuration * i))
                    {
                        continue;
                    }
                    ShopTemplateActionsItems[] items;
                    ShopTemplateActionsMoney[] money;
                    ShopTemplateActionsPet[] pets;
                    CheckCard(offer, i, out items, out money, out pets);
                    // Marked claimed before the panel opens; several due intervals each open the
                    // panel in the same pass.
                    card.ClaimedIntervals.Add(i);
                    RewardPanel.Instance.Show(items, money, pets, offer.Currency, new ActionEntityWhereFromOffer { Name = offer.Name });
                    claimed = true;
                }
            }
            return claimed;
        }

        private bool IsClosed(Offer offer)
        {
            // && binds first: the offer is closed when a one-buy offer was bought, or when it is
            // in ExpiredOffers by name.
            return offer.OneBuy && State.BuyedOffers.Any(x => x.Name == offer.Name) || Safe(State.ExpiredOffers).Any(x => x.Name == offer.Name);
        }

        private bool CanStart(Offer offer, DateTime now)
        {
            OfferTimeParams time = offer.TimeParams;
            // Offers without TimeParams can always start; others need now within
            // StartTime..EndTime inclusive and their own AfterStart seconds past FirstLaunch.
            return time == null || now >= time.StartTime && now <= time.EndTime && now >= State.FirstLaunch.AddSeconds(time.AfterStart);
        }

        private static ChainParams GetChain(Offer offer)
        {
            // Only timed offers and subscriptions have chains; an empty ChainName counts as no
            // chain.
            ChainParams chain = offer is TimedOffer ? ((TimedOffer)offer).ChainParams : offer is Subscription ? ((Subscription)offer).ChainParams : null;
            return chain != null && !string.IsNullOrEmpty(chain.ChainName) ? chain : null;
        }

        private static T[] Safe<T>(T[] array)
        {
            return array ?? new T[0];
        }
    }
}
