/*
 * Describes one event: its name, description text and the choices offered.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

//这是单个事件抽象

[Serializable]
public class Event
{
    public string name;
    public string description;

    //选项
    public Choice[] choices;
    public Choice[] GetChoices()
    {
        return choices;
    }
}
