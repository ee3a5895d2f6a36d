/*
 * The platform choice for AdsManager's platform field: Android or IOS.
 */
namespace lansaLor.Ads
{
	public enum PlatformType
	{
		Android,
		IOS
	}
}
