/*
 * Holds the delegates an ad object calls on load, show, close and reward.
 */
using System;

namespace PriveLio.Promotion
{
	public class AdManagerCallbackListener
	{
        public Action<bool> OnAdLoad;
        public Action       OnAdShown;
        public Action<bool> OnAdClosed;
        public Action<bool> OnRewarded;
	}
}
