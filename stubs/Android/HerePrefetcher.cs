// Stand-in for the HERE Android SDK's map data prefetcher: it records each fetched area and
// reports the request done to its listeners.
using System.Collections.Generic;
using Com.Here.Android.Mpa.Common;

namespace Com.Here.Android.Mpa.Prefetcher
{
    public class MapDataPrefetcher : Java.Lang.Object
    {
        public static MapDataPrefetcher Instance { get; } = new MapDataPrefetcher();

        private readonly List<IListener> _listeners = new List<IListener>();

        public List<GeoBoundingBox> FetchedAreas { get; } = new List<GeoBoundingBox>();

        public void AddListener(IListener listener) => _listeners.Add(listener);

        public void RemoveListener(IListener listener) => _listeners.Remove(listener);

        public int FetchMapData(GeoBoundingBox area)
        {
            FetchedAreas.Add(area);
            int requestId = FetchedAreas.Count;
            // Success comes at once, before the request id is returned, with no progress calls,
            // whereas the HERE SDK fetches in the background.
            foreach (IListener listener in _listeners.ToArray())
            {
                listener.OnStatus(requestId, ListenerPrefetchStatus.PrefetchSuccess);
            }

            return requestId;
        }

        public enum ListenerPrefetchStatus
        {
            PrefetchInProgress,
            PrefetchSuccess,
            PrefetchFailure
        }

        public interface IListener
        {
            void OnCachePurged(bool success);
            void OnDataSizeEstimated(int requestId, bool success, long dataSizeKb);
            void OnProgress(int requestId, float progress);
            void OnStatus(int requestId, ListenerPrefetchStatus status);
        }
    }
}
