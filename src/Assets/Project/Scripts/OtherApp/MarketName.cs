// The key of a store's list in the other-apps config.
public enum MarketName
{
    google,
    ios,
    amazon
}
