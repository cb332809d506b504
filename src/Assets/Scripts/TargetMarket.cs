// The store the build is made for.
public enum TargetMarket
{
	GOOGLE,
	IOS,
	AMAZON
}
