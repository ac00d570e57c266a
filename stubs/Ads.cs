// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here, so ads are not supported and
// never ready. Only a test's own call (SetReadyForTest) makes one ready and picks the result Show reports.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;
		static ShowResult result;

		public static bool isSupported { get { return false; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize (string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady () { return ready; }
		public static bool IsReady (string placementId) { return ready; }
		public static void Show () { Show (null, null); }
		public static void Show (string placementId, ShowOptions options)
		{
			if (!ready) {
				return;
			}
			ready = false;
			if (options != null && options.resultCallback != null) {
				options.resultCallback (result);
			}
		}

		/// <summary>Tests only: the next ad is ready and its Show reports this result.</summary>
		public static void SetReadyForTest (bool isReady, ShowResult showResult)
		{
			ready = isReady;
			result = showResult;
		}
	}
}
