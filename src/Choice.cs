/*
 * Holds one event option and applies its effects to the shared attributes. choiceTip is read as
 * "choice_tip" and attributesValue as pairs like "A1_10-B1_20", each added to the attribute named
 * before the underscore.
 */
using System;
using UnityEngine;

//一个选项（包含选项内容和效果值）
[Serializable]
public class Choice
{
    public string choiceTip;
    public string attributesValue;

    public void Anwser(CommonAttributesSO commonAttributes)
    {
        // attributesValue = A1_10-B1_20
        var valueList = attributesValue.Split('-');
        // valueList=[ A1_10, B1_20]
        foreach (string p in valueList)
        {
            // int.Parse throws on any delta that is not a plain integer.
            var tuple = p.Split('_');
            //tuple=[ B1,20]
            commonAttributes.ChangeDicValue(tuple[0], int.Parse(tuple[1]));
        }
    }

    /// <summary>
    /// Returns the text after the first underscore and its count of space-separated words, so
    /// "Go_Morale+ Luck" gives ("Morale+ Luck", 2).
    /// </summary>
    public (string, int) GetTip()
    {
        string tip = null;
        int length = 0;

        tip = choiceTip.Split('_')[1];

        length = tip.Split(' ').Length;

        return (tip, length);

    }
    public string GetChoice()
    {
        return choiceTip.Split('_')[0];
    }
}
