// Stand-in for the analytics service: GAHelper, the game's GameAnalytics-style event logger.
// This is a plain stand-in: events are printed with Debug.Log and sent nowhere.
using UnityEngine;

public class GAHelper
{
    private static GAHelper instance;

    // callers use GAHelper.GAHelperInstance.logEvent(...) without ever creating it
    public static GAHelper GAHelperInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new GAHelper();
            }
            return instance;
        }
    }

    public void logEvent(string category, string action, string label, long value)
    {
        Debug.Log("GA event: category=" + category + ", action=" + action + ", label=" + label + ", value=" + value);
    }
}
