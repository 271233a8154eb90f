// Stand-in for the Unity Ads service, which can't be had here: no ad is fetched or shown. Once
// initialised every zone is ready, and a shown ad reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static bool isSupported => true;
		public static bool allowPrecache;

		public static void Initialize(string appId, bool testMode) => initialized = true;
		public static bool isReady(string zoneId) => initialized;

		public static void Show(string zoneId, ShowOptions options) =>
			options.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed);
	}
}
