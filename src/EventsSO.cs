/*
 * Holds the lists of events, in-match and out-of-match, and draws one at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class EventsSO : ScriptableObject
{
    public List< Event > inGameEvent;
    public List< Event > OutGameEvent;

    public Event GetOutEvent()
    {
        if(OutGameEvent.Count > 0)
        {
            // The int Random.Range excludes its top, so every index from 0 to Count - 1 can come
            // up.
            int num = UnityEngine.Random.Range(0, OutGameEvent.Count);
            return OutGameEvent[num];
        }
        else
        {
            Debug.LogError("获取比赛外事件失败！");
            return null;
        }
    }

    public Event GetInEvent( float pro )
    {
        Event result = null;
        // The float roll lies in [0, 1], so pro 0 never draws an event and pro 0.3 draws one about
        // 30% of the time; an empty list returns null with no log, unlike GetOutEvent.
        if(UnityEngine.Random.Range( 0.0f , 1.0f) < pro)
        {
            if (inGameEvent.Count > 0)
            {
                int num = UnityEngine.Random.Range(0, inGameEvent.Count);
                result = inGameEvent[num];
            }
            else
            {
                result = null;
            }
        }
        return result;
    }

}
