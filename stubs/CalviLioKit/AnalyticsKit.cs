// Stand-in for the analytics service of the maker's kit (CalviLioKit.AnalyticsKit), which can't
// be had here: it writes each event, with its values, to the log.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CalviLioKit
{
    public class AnalyticsKit : MonoBehaviour
    {
        public void Post(string eventName, Dictionary<string, object> values)
        {
            string text = "Analytics " + eventName;
            foreach (KeyValuePair<string, object> value in values)
            {
                text += " " + value.Key + "=" + System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            Debug.Log(text);
        }
    }
}
