/*
 * Keeps named integer attributes in a runtime dictionary that is filled from the serialized
 * attributeData array. InitDictionary must run before ChangeDicValue, and ChangeStruct copies the
 * current values back into the array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class CommonAttributesSO : ScriptableObject
{
    private Dictionary<string, int> commonAttributes = new Dictionary<string, int>();

    //用可序列化的结构体给初始值，方便在editor里赋值

    [Serializable]
    public struct attributeStruct
    {
        public string key;
        public int value;
    }
    public attributeStruct[] attributeData;

    public void InitDictionary()
    {
        // After Clear the count is always zero, so the table is rebuilt on every call; where a key
        // repeats, its first entry wins.
        commonAttributes.Clear();
        if (commonAttributes.Count == 0)
        {
            for (int i = 0; i < attributeData.Length; i++)
            {
                // 不包含相同的键时创建
                if (!commonAttributes.ContainsKey(attributeData[i].key))
                {
                    commonAttributes.Add(attributeData[i].key, attributeData[i].value);
                }
            }
        }
    }


    /// <summary>
    /// 这是一个可以修改字典里某键值的函数
    /// </summary>
    /// <param name="key"> 字典里的索引</param>
    /// <param name="delta">键值里面变换的值</param>
    public void ChangeDicValue(string key, int delta)
    {
        if (commonAttributes.ContainsKey(key))
        {
            commonAttributes[key] += delta;
        }
        else if (commonAttributes.Count > 0)
        {
            Debug.Log("通用属性里面没有" + key + "这个属性哦");
        }
        else
        {
            Debug.Log("忘了初始化字典啦");
        }
    }

    /// <summary>
    /// Returns the live dictionary, so callers' edits change the stored values.
    /// </summary>
    public Dictionary<string, int> GetCommonDictionary()
    {
        return commonAttributes;
    }

    public void ChangeStruct()
    {
        for (int i = 0; i < attributeData.Length; i++)
        {
            // The indexer throws KeyNotFoundException for any key missing from the dictionary, as
            // happens before InitDictionary.
            attributeData[i].value = commonAttributes[attributeData[i].key];
        }
    }
}
