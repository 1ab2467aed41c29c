/*
 * Shows the end-of-round settlement screen. It loads saved attributes into the shared
 * CommonAttributesSO asset, places each attribute bar by its value and shows a win or fail icon
 * from GameStatus. The player then spends up to four points, each raising one attribute and moving
 * its bar. Over rolls the out-event chance, saves the attributes as JSON and returns to scene 0,
 * and the next settlement reads the same file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//控制结算界面
public class SettlementGameControl : MonoBehaviour
{
    public GameObject attributeWindow;//属性窗口
    public List<GameObject> points;//属性点
    public CommonAttributesSO commonAttributes;//五维属性

    int pointsCount;

    //五维属性
    public Sprite redLine;//进度条红线
    public Sprite blueLine;//进度条蓝线
    //属性滑条
    public List<GameObject> lines;

    //反馈文字
    public GameObject outcome;//反馈结果
    public Sprite winIcon;
    public Sprite failIcon;


    // Start is called before the first frame update
    void Start()
    {
        if (File.Exists(Application.persistentDataPath + "/gameSave/attributes.txt"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/gameSave/attributes.txt");
            try
            {
                // Malformed JSON throws ArgumentException, which is ignored, leaving the asset's
                // current values.
                JsonUtility.FromJsonOverwrite(json, commonAttributes);
            }
            catch (System.ArgumentException)
            {
            }
            Debug.Log("读取文件");
        }
        
        attributeWindow.SetActive(false);
        pointsCount = 4;
        commonAttributes.InitDictionary();
        var dic = commonAttributes.GetCommonDictionary();

        //滑条添加属性值，添加红蓝线
        for (int i = 0; i < lines.Count; i++)
        {
            // Bar x is -490 plus 7 per attribute point, and it turns red below -392, which means
            // values under 14. For example, 10 gives -420 and red, while 20 gives -350.
            lines[i].GetComponent<RectTransform>().localPosition = new Vector3(-490 + 7*dic[lines[i].name],lines[i].GetComponent<RectTransform>().localPosition.y, 0);
            if (lines[i].GetComponent<RectTransform>().localPosition.x < -392)
            {
                lines[i].GetComponent<Image>().sprite = redLine;
            }
        }

        //添加胜利失败反馈
        if (GameStatus.isWin)
        {
            outcome.GetComponent<Image>().sprite = winIcon;
        }
        else
        {
            outcome.GetComponent<Image>().sprite = failIcon;
        }
    }

    public void StartSettlement()
    {
        attributeWindow.SetActive(true);
    }

    public void ChangeAttribute(string key)
    {
        // Every call with points left costs one point, even when no active point marker remains to
        // hide.
        if (pointsCount > 0)
        {
            for(int i = 0; i < points.Count; i++)
            {
                if (points[i].activeInHierarchy)
                {
                    points[i].SetActive(false);

                    commonAttributes.ChangeDicValue(key, 1);

                    break;
                }
            }

            pointsCount--;
        }

    }

    public void ChangeProcess(GameObject obj)
    {
        // Moves the bar 10 units right while points remain and the bar is at or left of 0, turning
        // it blue once it passes -392. This does not spend a point.
        if (pointsCount > 0 && obj.GetComponent<RectTransform>().localPosition.x <= 0)
        {
            obj.GetComponent<RectTransform>().localPosition += new Vector3(10, 0, 0);

            if (obj.GetComponent<RectTransform>().localPosition.x > -392)
            {
                obj.GetComponent<Image>().sprite = blueLine;
            }
        }
    }

    public void Over()
    {
        commonAttributes.ChangeStruct();

        // Random.Range with floats includes both ends, so an OutEventPro of 0.3 sets isOutEvent on
        // about 30% of rolls.
        var p = Random.Range(0, 1f);
        Debug.Log(p);
        if(p <= GameStatus.OutEventPro)
        {
            GameStatus.isOutEvent = true;
        }
        else
        {
            GameStatus.isOutEvent = false;
        }

        

        //写入文件
        if (!Directory.Exists(Application.persistentDataPath + "/gameSave"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/gameSave");
        }

        var json = JsonUtility.ToJson(commonAttributes);

        File.WriteAllText(Application.persistentDataPath + "/gameSave/attributes.txt", json);

        Debug.Log("写入文件");

        //回到主界面
        SceneManager.LoadScene(0);
    }
}
