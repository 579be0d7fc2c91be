// Stand-in for an ad network's interstitial (no ad network is rebuilt): Show prints that an
// interstitial was shown and hands back at once.
using UnityEngine;

namespace Ads
{
	public static class Interstitial
	{
		public static void Show()
		{
			Debug.Log("interstitial shown");
		}
	}
}
