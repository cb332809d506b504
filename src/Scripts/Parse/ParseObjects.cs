/*
 * Serves game data as lazily loaded, cached collections from one shared instance, and nothing is
 * read until a property is first accessed. Configuration comes from text assets under "data/".
 * Player state comes from storage under Application.persistentDataPath, and its setters cache and
 * save the value, with the exceptions noted below. ResetInit and the Clear methods drop flags or
 * cached objects so the next read loads from source again.
 */
using Survival.Obritra;
using Survival.Interface.Game.Offer;
using Survival.Interface.Game.Sales;
using Survival.Interface.RewardedChest;
using Survival.Save;
using Survival.Timer;
using UniRx;
using UnityEngine;

public class ParseObjects
{
	#region Singleton
	// Static singleton instance
	private static ParseObjects _instance;

	/// <summary>
	/// Creating the instance loads nothing; each property loads its own data later.
	/// </summary>
	public static ParseObjects instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ParseObjects();
			}
			return _instance;
		}
	} 
	#endregion
	/// <summary>
	/// Prefix for the text asset names; each configuration getter appends its own name, such as
	/// "items".
	/// </summary>
	const string dataPath = "data/";

	bool itemsIsinit = false;
	protected ItemCollection _items = null;
	public ItemCollection items
	{
		get
		{
			if (!itemsIsinit)
			{
				_items = ItemCollection.LoadFromTextAsset(dataPath + "items");
				// The flag is set after loading, so a load that throws is tried again on the next
				// access.
				itemsIsinit = true;
			}
			return _items;
		}
	}
	
	bool defaultValueIsinit = false;
	protected DefaultCollection _defaultValue = null;
	public DefaultCollection defaultValue
	{
		get
		{
			if (!defaultValueIsinit)
			{
				defaultValueIsinit = true;
				// Here the flag is set before loading, so a load that throws or returns null is
				// not retried until ResetInit runs.
				_defaultValue = DefaultCollection.LoadFromTextAsset(dataPath + "default_value");
			}
			return _defaultValue;
		}
	}

	bool recipesIsinit = false;
	protected RecipeCollection _recipes = null;
	public RecipeCollection recipes
	{
		get
		{
			if (!recipesIsinit)
			{
				recipesIsinit = true;
				_recipes = RecipeCollection.LoadFromTextAsset(dataPath + "recipes");
			}
			return _recipes;
		}
	}

	bool npcsIsinit = false;
	protected NPCCollection _npcs = null;
	public NPCCollection npcs
	{
		get
		{
			if (!npcsIsinit)
			{
				npcsIsinit = true;
				_npcs = NPCCollection.LoadFromTextAsset(dataPath + "npcs");
			}
			return _npcs;
		}
	}

	bool resourcesIsinit = false;
	protected ResourcesCollection _resources = null;
	public ResourcesCollection resources
	{
		get
		{
			if (!resourcesIsinit)
			{
				resourcesIsinit = true;
				_resources = ResourcesCollection.LoadFromTextAsset(dataPath + "resources");
			}
			return _resources;
		}
	}

	private bool _despawnedResourcesInit;
	private DespawnedResCollection _despawnedResources = null;

	public DespawnedResCollection  DespawnedResources
	{
		get
		{
			if (!_despawnedResourcesInit)
			{
				_despawnedResourcesInit = true;
				// Player data is read from the "/data" location under
				// Application.persistentDataPath.
				_despawnedResources = DespawnedResCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _despawnedResources;
		}
		set
		{
			_despawnedResources = value;
			// The new value replaces the cache and is saved at once, so memory and storage agree
			// after a set.
			DespawnedResCollection.SaveCurrentUserDespawnedRes(_despawnedResources);
		}
	}
	
	bool shopIsinit = false;
	protected ShopCollection _shop;
	public ShopCollection shop
	{
		get
		{
			if (!shopIsinit)
			{
				shopIsinit = true;
				_shop = ShopCollection.LoadFromTextAsset(dataPath + "shop");
			}
			return _shop;
		}
	}

	#region Offers

	private bool _offersIsInit = false;
	private OffersCollections _offers = null;
	public OffersCollections Offers
	{
		get
		{
			// Reloads when the flag is cleared or the last load gave null, so a missing asset is
			// retried on every access.
			if (!_offersIsInit || _offers == null)
			{
				_offersIsInit = true;
				_offers = OffersCollections.LoadFromTextAsset(string.Format("{0}{1}", dataPath, "offer"));
			}
			return _offers;
		}
	} 
	#endregion

	#region Salesи

	private bool _salesIsInit = false;
	private SalesCollection _sales = null;
	public SalesCollection Sales
	{
		get
		{
			if (!_salesIsInit)
			{
				_salesIsInit = true;
				_sales = SalesCollection.LoadFromTextAsset(string.Format("{0}{1}", dataPath, "sales"));
			}
			return _sales;
		}
	}

	#endregion

	#region User offers

	private bool _currentUserOffersInit = false;
	private CurrentUserOffers _currentUserOffers = null;
	public CurrentUserOffers CurrentUserOffers
	{
		get
		{
			if (!_currentUserOffersInit)
			{
				_currentUserOffersInit = true;
				_currentUserOffers = CurrentUserOffers.LoadFromPersistentData(Application.persistentDataPath + "/data");

				// Any array the stored data lacks is replaced with an empty one, so callers can
				// iterate it without null checks.
				if (_currentUserOffers.CachedTimedOffers == null)
					_currentUserOffers.CachedTimedOffers = new TimedOffer[] {};

				if (_currentUserOffers.BuyedOffers == null)
					_currentUserOffers.BuyedOffers = new Offer[] {};

				if (_currentUserOffers.LookedOffers == null)
					_currentUserOffers.LookedOffers = new Offer[] {};

				if (_currentUserOffers.ActiveAutoOffers == null)
					_currentUserOffers.ActiveAutoOffers = new AutoOffer[] {};

				if (_currentUserOffers.CachedAutoOfferLists == null)
					_currentUserOffers.CachedAutoOfferLists = new IndividualOffersCollection[] {};

				if (_currentUserOffers.CurrentTimedOffers == null)
					_currentUserOffers.CurrentTimedOffers = new TimedOffer[] {};

				if (_currentUserOffers.CachedSubscriptions == null)
					_currentUserOffers.CachedSubscriptions = new Subscription[] {};

				if (_currentUserOffers.CurrentSubscriptions == null)
					_currentUserOffers.CurrentSubscriptions = new Subscription[] {};
			}
			return _currentUserOffers;
		}
		set
		{
			_currentUserOffers = value;
			CurrentUserOffers.SaveCurrentUserOffers(_currentUserOffers);
		}
	}

	#endregion

	#region User sale

	private bool _currentUserSaleInit = false;
	private CurrentUserSale _currentUserSale = null;
	public CurrentUserSale CurrentUserSale
	{
		get
		{
			// This getter and the later player-data getters reload whenever the cached field is
			// null, and their flags do not affect that.
			if (_currentUserSale == null)
			{
				_currentUserSaleInit = true;
				_currentUserSale = CurrentUserSale.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _currentUserSale;
		}
		set
		{
			_currentUserSale = value;
			CurrentUserSale.SaveCurrentUserSales(_currentUserSale);
		}
	}
	#endregion

	private bool _currentUserObritrasInit = false;
	private CurrentObritrasCollection _currentUserObritras = null;
	public CurrentObritrasCollection CurrentUserObritras
	{
		get
		{
			if (_currentUserObritras == null)
			{
				_currentUserObritrasInit = true;
				_currentUserObritras = CurrentObritrasCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
				// These defaults are filled only on a load from storage; an object passed to the
				// setter is saved as given.
				if (_currentUserObritras.Completed == null)
				{
					// Each missing status array gets three empty reactive collections, so indexes
					// 0 to 2 always find a collection.
					_currentUserObritras.Completed = new ReactiveCollection<Obritra>[3];
					for (int i = 0; i < 3; i++)
					{
						_currentUserObritras.Completed[i] = new ReactiveCollection<Obritra>();
					}
				}
				if (_currentUserObritras.Started == null)
				{
					_currentUserObritras.Started = new ReactiveCollection<Obritra>[3];
					for (int i = 0; i < 3; i++)
					{
						_currentUserObritras.Started[i] = new ReactiveCollection<Obritra>();
					}
				}
				if (_currentUserObritras.Failed == null)
				{
					_currentUserObritras.Failed = new ReactiveCollection<Obritra>[3];
					for (int i = 0; i < 3; i++)
					{
						_currentUserObritras.Failed[i] = new ReactiveCollection<Obritra>();
					}
				}
			}
			return _currentUserObritras;
		}
		set
		{
			_currentUserObritras = value;
			CurrentObritrasCollection.SaveCurrentObritras(_currentUserObritras);
		}
	}

	private bool _currentBalanceInit = false;
	private BalanceDataCollection _currentBalance = null;
	public BalanceDataCollection CurrentBalance
	{
		get
		{
			if (_currentBalance == null)
			{
				_currentBalanceInit = true;
				_currentBalance = BalanceDataCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _currentBalance;
		}
		set
		{
			_currentBalance = value;
			// When IsSaveWhenChange is false, the new balance is only cached and stays unsaved
			// until a later set happens while it is true.
			if (IsSaveWhenChange)
			{
				BalanceDataCollection.SaveCurrentBalance(_currentBalance);
			}
		}
	}

	private bool _timerCollectionInit = false;
	private TimerCollection _timerCollection = null;
	public TimerCollection TimerCollection
	{
		get
		{
			if (_timerCollection == null)
			{
				_timerCollectionInit = true;
				_timerCollection = TimerCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _timerCollection;
		}
		set
		{
			_timerCollection = value;
			TimerCollection.SaveTimers(_timerCollection);
		}
	}

	private bool _timerCachedBannerInit = false;

	private PromoHubAds.Unity.Common.ImageCacheCollection _cachedBannerCollection = null;

	public PromoHubAds.Unity.Common.ImageCacheCollection CachedBannerCollection
	{
		get
		{
			if (_cachedBannerCollection == null)
			{
				_timerCollectionInit = true;
				_cachedBannerCollection = PromoHubAds.Unity.Common.ImageCacheCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}

			return _cachedBannerCollection;
		}
		set
		{
			_cachedBannerCollection = value;
			PromoHubAds.Unity.Common.ImageCacheCollection.SaveCurrentCachedBanners(_cachedBannerCollection);
		}
	}

	private bool _timerResPetCollectionInit = false;
	private PetResurrectionTimersCollection _timerResPetCollection = null;
	public PetResurrectionTimersCollection TimerResPetCollection
	{
		get
		{
			if (_timerResPetCollection == null)
			{
				_timerResPetCollectionInit = true;
				_timerResPetCollection = PetResurrectionTimersCollection.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _timerResPetCollection;
		}
		set
		{
			_timerResPetCollection = value;
			PetResurrectionTimersCollection.SaveTimers(_timerResPetCollection);
		}
	}
	
	private bool _atomicActionsLogInit = false;
	private AtomicActionsLog _atomicActionsLog;
	public AtomicActionsLog ActionsLog
	{
		get
		{
			if (_atomicActionsLog == null)
			{
				_atomicActionsLogInit = true;
				_atomicActionsLog = AtomicActionsLog.LoadFromPersistentData(Application.persistentDataPath + "/data");
			}
			return _atomicActionsLog;
		}

		set
		{
			// A null assignment is ignored, so nothing is replaced or saved.
			if (value != null)
			{
				_atomicActionsLog = value;
				AtomicActionsLog.SaveActionsLog(_atomicActionsLog);
			}
		}
	}

	/// <summary>
	/// Static switch read by the CurrentBalance setter; it starts as true.
	/// </summary>
	public static bool IsSaveWhenChange = true;
	private ObritraConfigCollection _obritra = null;
	public ObritraConfigCollection obritra
	{
		get
		{
			if (_obritra == null)
			{
				// obritra and RewardChest have no flag, so only the null check decides when to
				// reload.
				_obritra = ObritraConfigCollection.LoadFromTextAsset(dataPath + "obritra");
			}
			return _obritra;
		}
		set
		{
			// The assigned value is ignored: any assignment just drops the cache, so the next read
			// reloads the obritra asset.
			_obritra = null;
		}
	}

	private RewardChestAward _rewardChest = null;
	public RewardChestAward RewardChest
	{
		get
		{
			if (_rewardChest == null)
			{
				_rewardChest = RewardChestAward.LoadFromTextAsset(dataPath + "rewardChestAward");
			}
			return _rewardChest;
		}
		set
		{
			// As with obritra, the value is discarded and the next read reloads the reward chest
			// asset.
			_rewardChest = null;
		}
	}
					
	private bool rouletteIsinit = false;
	
	private RouletteCollection _roulette = null;
	public RouletteCollection roulette
	{
		get
		{
			if (!rouletteIsinit)
			{
				rouletteIsinit = true;
				_roulette = RouletteCollection.LoadFromTextAsset(dataPath + "roulette");
			}
			return _roulette;
		}
	}
	

	private bool dailyRewardIsinit = false;

	private DailyRewardCollection _dailyReward = null;
	public DailyRewardCollection dailyReward
	{
		get
		{
			if (!dailyRewardIsinit)
			{
				dailyRewardIsinit = true;
				_dailyReward = DailyRewardCollection.LoadFromTextAsset(dataPath + "daily_rewards");
			}
			return _dailyReward;
		}
	}

	private bool isTestIsinit = false;
	protected TestCollection _isTest = null;
	public TestCollection isTest
	{
		get
		{
			if (!isTestIsinit)
			{
				isTestIsinit = true;
				_isTest = TestCollection.LoadFromTextAsset(dataPath + "test");
			}
			return _isTest;
		}
	}

	#region News

	private bool _newsIsInit = false;
	private Assets.Scripts.Parse.NewsCollection.NewsCollection _news = null;
	public Assets.Scripts.Parse.NewsCollection.NewsCollection News
	{
		get
		{
			// Same retry rule as Offers: a null result is loaded again on the next access.
			if (!_newsIsInit || _news == null)
			{
				_newsIsInit = true;
				_news = Assets.Scripts.Parse.NewsCollection.NewsCollection.LoadFromTextAsset(string.Format("{0}{1}", dataPath, "news"));
			}
			return _news;
		}
	} 
	#endregion

	#region User news

	private bool _currentUserNewsInit = false;
	private CurrentUserNews _currentUserNews = null;
	public CurrentUserNews CurrentUserNews
	{
		get
		{
			if (!_currentUserNewsInit)
			{
				_currentUserNewsInit = true;
				_currentUserNews = global::CurrentUserNews.LoadFromPersistentData(Application.persistentDataPath + "/data");

				// Same defaulting as CurrentUserOffers, applied to the news array.
				if (_currentUserNews.CurrentNews == null)
					_currentUserNews.CurrentNews = new News[] {};
			}
			return _currentUserNews;
		}
		set
		{
			_currentUserNews = value;
			global::CurrentUserNews.SaveCurrentUserNews(_currentUserNews);
		}
	}

	#endregion


	#region Essenses
	private bool _essensesIsInit = false;
	private EssencesCollection _essenses = null;
	public EssencesCollection Essences
	{
		get
		{
			if (!_essensesIsInit || _essenses == null)
			{
				_essensesIsInit = true;
				_essenses = EssencesCollection.LoadFromTextAsset(string.Format("{0}{1}", dataPath, "essenses"));
			}
			return _essenses;
		}
	}
	#endregion

	/// <summary>
	/// Static shortcut that resets the shared instance's flags.
	/// </summary>
	public static void Reset ()
	{
		instance.ResetInit ();
	}

	/// <summary>
	/// Clears the flags of most configuration collections and of Offers and Sales, so those reload
	/// from their text assets on next access. Among player data, only CurrentUserOffers reloads,
	/// which drops any in-memory changes that were not saved. News, Essences, obritra, RewardChest
	/// and the other player data keep their cached objects.
	/// </summary>
	public void ResetInit()
	{
		itemsIsinit = false;
		recipesIsinit = false;
		npcsIsinit = false;
		resourcesIsinit = false;
		shopIsinit = false;
		rouletteIsinit = false;
		dailyRewardIsinit = false;
		_salesIsInit = false;
		_offersIsInit = false;
		_currentUserSaleInit = false;
		_currentUserOffersInit = false;
		defaultValueIsinit = false;
		isTestIsinit = false;
	}
	
	/// <summary>
	/// Unlike ResetInit, each Clear method also drops the cached object, so it can be freed before
	/// the next read loads it again.
	/// </summary>
	public void ClearRecipes()
	{
		recipesIsinit = false;
		_recipes = null;
	}
	
	public void ClearShop()
	{
		shopIsinit = false;
		_shop = null;
	}
	
	public void ClearRoulette()
	{
		rouletteIsinit = false;
		_roulette = null;
	}
	
	public void ClearDailyReward()
	{
		dailyRewardIsinit = false;
		_dailyReward = null;
	}
}
