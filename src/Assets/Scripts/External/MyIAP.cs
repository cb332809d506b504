using System.Collections.Generic;
using Billing;
using Survival.Interface.Game.Offer;

// The game's in-app purchases over the store. The products are the shop's templates and the offers sold for
// real money (their cost is the price), and the pixel mode sold from the menu. A product is given to the
// player (EventBuyItem, whose listeners grant it) only when the store reports it paid.
public class MyIAP
{
	private const string PIXEL_MODE = "pixelarkmode";
	private const decimal PIXEL_MODE_PRICE = 2.99m;

	private static MyIAP _instance;

	public static MyIAP instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MyIAP();
			}
			return _instance;
		}
	}

	public void Init()
	{
		if (Store.Initialized)
		{
			return;
		}
		var prices = new Dictionary<string, decimal>();
		foreach (ShopTemplate template in ParseObjects.instance.shop.GetTemplatesFrom(Currency.REAL))
		{
			prices[template.name] = (decimal)template.cost;
		}
		foreach (Offer offer in GetOffers(ParseObjects.instance.Offers))
		{
			if (offer != null && offer.Currency == Currency.REAL)
			{
				prices[offer.Name] = (decimal)offer.Cost;
			}
		}
		if (!prices.ContainsKey(PIXEL_MODE))
		{
			prices[PIXEL_MODE] = PIXEL_MODE_PRICE;
		}
		Store.Initialize(prices);
	}

	private static IEnumerable<Offer> GetOffers(OffersCollections offers)
	{
		if (offers.AutoOfferLists != null)
		{
			foreach (IndividualOffersCollection list in offers.AutoOfferLists)
			{
				if (list != null && list.IndividualAutoOffers != null)
				{
					foreach (AutoOffer offer in list.IndividualAutoOffers)
						yield return offer;
				}
			}
		}
		if (offers.CommonDateOffers != null)
		{
			foreach (TimedOffer offer in offers.CommonDateOffers)
				yield return offer;
		}
		if (offers.Subscriptions != null)
		{
			foreach (Subscription offer in offers.Subscriptions)
				yield return offer;
		}
	}

	public bool GetProductIsInit(string productId)
	{
		return Store.HasProduct(productId);
	}

	// "" until the store knows the product
	public string GetLocalizedPriceString(string productId)
	{
		return Store.GetLocalizedPrice(productId);
	}

	public void Buy(string productId)
	{
		Store.Purchase(productId, paid =>
		{
			if (paid)
			{
				Events.instance.Raise(new EventBuyItem(productId));
			}
			else
			{
				Analytics.PurchaseError("Inapp", productId);
			}
		});
	}

	// purchases paid earlier whose product was not given yet (the game was closed in between)
	public void UpdateIssuePurchase()
	{
		foreach (string productId in Store.PendingPurchases)
		{
			Events.instance.Raise(new EventBuyItem(productId));
		}
	}
}
