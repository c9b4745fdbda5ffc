/*
 * Queues analytics events and forwards them to an IMixpanelAPI service that is resolved lazily
 * through IocHelper. EnqueueEvent only stores an event; nothing is sent until
 * DequeueAndTrackEvents drains the queue in FIFO order. MixpanelEvent.Track and the public Track
 * overload send an event at once. Each sending method tries to resolve the service while it is
 * null, so calls made before it is available are skipped without throwing. Timed-event names are
 * recorded so that EndTimeEvent acts only on events that were started.
 */
using System;
using System.Collections.Generic;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.Ioc;

namespace WellaVik.Common.Debug
{
    public static class MixpanelHelper 
    {   
        static ILogger _MixpanelLogger = LogManager.GetLogger("Mixpanel");

        static IMixpanelAPI _MixpanelApi;

        static Queue<MixpanelEvent> TrackQueue { get; set; } = new Queue<MixpanelEvent>();

        /// <summary>
        /// A name is added on each successful start and never removed, so it stays endable after
        /// its first start.
        /// </summary>
        static List<string> StartedTimeEvents { get; set; } = new List<string>();

        /// <summary>
        /// A failed resolution is logged and leaves _MixpanelApi null, so the next call tries
        /// again.
        /// </summary>
        static void Init()
        {
            try
            {
                _MixpanelApi = IocHelper.Get<IMixpanelAPI>(null);
            }
            catch (Exception ex)
            {
                _MixpanelLogger.WarnException("Failed initialize MixpanelAPI", ex);
            }
        }

        public static void EnqueueEvent(string theEvent, Dictionary<string, string> props = null)
        {
            var mevent = new MixpanelEvent(theEvent, props);
            TrackQueue.Enqueue(mevent);
        }

        public static void DequeueAndTrackEvents()
        {
            while (TrackQueue.Count>0)
            {
                // The event is dequeued before sending, so one that fails to send is dropped
                // rather than retried.
                Track(TrackQueue.Dequeue());    
            }
        }
  
        static void Track(string theEvent, params string[] props)
        {
            if (_MixpanelApi == null) Init();
            try
            {
                _MixpanelApi?.Track(theEvent, props);
                // This still runs when the service is null, so the log records the event either
                // way.
                _MixpanelLogger.Info(theEvent,props);

            }
            catch (Exception ex)
            {
                _MixpanelLogger.WarnException("Failed track event", ex);
            }
        }

        public static void TrackException(Exception ex)
        {
            // For example, an InvalidOperationException with message "x" becomes props Type,
            // System.InvalidOperationException, Message, x.
            Track("Exception", "Type", ex.GetType().ToString(), "Message", ex.Message);
        }

        public static void Track(MixpanelEvent theEvent)
        {
            // Flattens the dictionary into alternating key and value strings, e.g. {a:1} becomes
            // ["a","1"].
            if(theEvent.Props.Count>0)
            {
                var props=new List<string>();

                foreach (var prop in theEvent.Props)
                {
                    props.Add(prop.Key);
                    props.Add(prop.Value);
                }

                Track(theEvent.Name,props.ToArray());
            }else{
                Track(theEvent.Name, new string[]{});
            }

        }

        public static void UpdateSuperProperties() {
            if (_MixpanelApi == null) Init();
            _MixpanelApi?.UpdateSuperProperties();
        }

        public static void StartTimeEvent(string theEvent)
        {
            if (_MixpanelApi == null) Init();
            // Like Track, an unresolved service skips the call; only started events are recorded.
            if (_MixpanelApi == null) return;
            _MixpanelApi.StartTimeEvent(theEvent);
            StartedTimeEvents.Add(theEvent);
        }

        public static void EndTimeEvent(string theEvent)
        {
            if (_MixpanelApi == null) Init();
            // Names not yet started are ignored. A listed name implies a resolved service, which
            // is never reset, so this call has a non-null target.
            if (StartedTimeEvents.Exists(x => x == theEvent))
            {
                _MixpanelApi.EndTimeEvent(theEvent);
            }
        }

    }

    /// <summary>
    /// Stores the caller's props dictionary as given, or an empty one when null, so Track can read
    /// Props.Count.
    /// </summary>
    public class MixpanelEvent
    {
        public string Name { get; private set; }

        public Dictionary<string, string> Props;

        public MixpanelEvent(string eventName,Dictionary<string, string> props = null) 
        {
            Name = eventName;
            Props = props??new Dictionary<string, string>();
        }

        public void Track()
        {
            // Sends immediately, bypassing the queue.
            MixpanelHelper.Track(this);
        }

    }
}
