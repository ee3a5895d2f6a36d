namespace lansaLor.Ads
{
	public enum RewardedVideoResult
	{
		Finished,
		Skipped,
		Failed,
		// AdsManager reports a finished video as Completed, and subscribers reward on Finished: one value.
		Completed = Finished
	}
}
