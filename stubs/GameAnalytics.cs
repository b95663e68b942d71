// Stand-in for the GameAnalytics Unity SDK (GA.API.Design.NewEvent): logs each design event and
// keeps it in GA_Design.Events.
using System.Collections.Generic;
using UnityEngine;

public class GA
{
    public static GA_API API = new GA_API();

    public class GA_API
    {
        public GA_Design Design = new GA_Design();
    }
}

public class GA_Design
{
    public static List<string> Events = new List<string>();

    public void NewEvent(string eventName)
    {
        Debug.Log("GA design event: " + eventName);
        Events.Add(eventName);
    }
}
