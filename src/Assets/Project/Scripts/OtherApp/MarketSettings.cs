// Where the other-apps config and icons are served, and each store's app link.
public static class MarketSettings
{
    public const string OtherApp = "https://example-game.com/otherapps/";
    public const string Icon = "https://example-game.com/otherapps/icons/";

    public static string GetMarketPrefix(MarketName market)
    {
        switch (market)
        {
            case MarketName.ios:
                return "https://apps.apple.com/app/";
            case MarketName.amazon:
                return "https://www.amazon.com/gp/mas/dl/android?p=";
            default:
                return "https://play.google.com/store/apps/details?id=";
        }
    }
}
