// Stand-in for the Flurry analytics plug-in: no service is reached; session start and end and
// each event with its parameters go to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Flurry
{
    public interface IFlurry
    {
        void startSession();
        void endSession();
        void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed);
    }

    public class FlurryProvider
    {
        private class LoggingFlurry : IFlurry
        {
            public void startSession() { Debug.Log("Flurry: session started"); }

            public void endSession() { Debug.Log("Flurry: session ended"); }

            public void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed)
            {
                Debug.Log("Flurry: event " + eventName + " "
                    + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()));
            }
        }

        public IFlurry getInterface() { return new LoggingFlurry(); }
    }
}
