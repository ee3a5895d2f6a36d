/*
 * Reward kinds; Cash is the only one.
 */
namespace lansaLor.Ads
{
	public enum RewardType
	{
		Cash
	}
}
