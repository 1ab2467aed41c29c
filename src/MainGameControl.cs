/*
 * Runs the main game scene. On start it either hides the event mask, or fills in a randomly drawn
 * external event's description and choice buttons. Picking a choice shows its tip one
 * space-separated part at a time, with an arrow that points up when the part ends in "+". Clicking
 * the last part hides the mask. StartGame rolls a win or a fail against EventsControl.winPro until
 * the loop counter passes 2, then resets the counter and loads scene 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;
using Pathfinding;
using DG.Tweening;
public class MainGameControl : MonoBehaviour
{
    public GameObject outcomeWindow;
    public Sprite winIcon;
    public Sprite failIcon;
    public Image outcomeWrap;
    bool isOutcome;
    public EventsSO eventsSO;  //随机事件集合
    public Event outEvent;  //抽取的外部事件
    public GameObject maskUI;  //间隔遮罩
    public Text eventDescription;  //外部事件描述
    public List<Text> choicesText;  //事件选项
    Choice[] choices;  //选项集合
    bool isDoubleTip;
    string tip;  //提示
    public GameObject eventWindow;
    public GameObject tipWindow;
    public Text tipText;
    public GameObject arrow;
    public Sprite upArrow;
    public Sprite downArrow;

    void Start()
    {
        outcomeWindow.SetActive(false);
        isOutcome = false;
        tipWindow.SetActive(false);
        if (GameStatus.isOutEvent)
        {
            //执行外部事件
            outEvent = eventsSO.GetOutEvent();
            eventDescription.text = outEvent.description;
            maskUI.SetActive(true);

            choices = outEvent.GetChoices();
            int length = choices.Length;
            // Buttons beyond the event's choice count have their parent hidden, so 4 texts with 2
            // choices hides the last two buttons.
            for (int m = choicesText.Count, i = 0; i < m; i++)
            {
                if (i < length)
                    choicesText[i].text = choices[i].GetChoice();
                else
                {
                    choicesText[i].transform.parent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            maskUI.SetActive(false);
        }
    }
    //开始游戏
    public void StartGame()
    {

        // The value read before incrementing picks the branch: from 0, the calls at 0, 1 and 2
        // show an outcome, and the next call resets the counter and leaves the scene.
        int thisLoop = GameStatus.gameLoop;
        GameStatus.gameLoop++;
        Debug.Log("loop:" + thisLoop);

        if (thisLoop <= 2)
        {
            if (Random.Range(0.0f, 1.0f) < EventsControl.winPro)
            {
                outcomeWrap.sprite = winIcon;
                GameStatus.isWin = true;
            }
            else
            {
                outcomeWrap.sprite = failIcon;
                GameStatus.isWin = false;
            }
            outcomeWindow.SetActive(true);
        }
        else
        {
            GameStatus.gameLoop = 0;
            SceneManager.LoadScene(1);  //加载结算场景
        }
    }

    //返回按钮
    public void ClickMask()
    {
        SceneManager.LoadScene(2);
    }
    //选项按钮；
    public void Choice(int index)
    {
        int num;
        (tip, num) = outEvent.choices[index].GetTip();
        // A count above one means the tip string holds a second space-separated part, which
        // ClickTip shows next.
        if (num > 1)
        {
            isDoubleTip = true;
        }
        else
        {
            isDoubleTip = false;
        }
        eventWindow.SetActive(false);
        tipWindow.SetActive(true);
        string subTip = tip.Split(' ')[0];
        tipText.text = subTip;
        // The last character of the shown part picks the arrow: "+" gives up, anything else gives
        // down.
        if (subTip.Substring(subTip.Length - 1, 1) == "+")
        {
            ChangeArrowUp();
        }
        else
        {
            ChangeArrowDown();
        }
    }
    //点击文本
    public void ClickTip()
    {
        if (isDoubleTip)
        {
            string subTip = tip.Split(' ')[1];
            tipText.text = subTip;
            if (subTip.Substring(subTip.Length - 1, 1) == "+")
            {
                ChangeArrowUp();
            }
            else
            {
                ChangeArrowDown();
            }
            isDoubleTip = false;
        }
        else
        {
            // With no second part pending, the click hides the mask and ends the event.
            maskUI.SetActive(false);
        }

    }
    //箭头向上
    public void ChangeArrowUp()
    {
        arrow.GetComponent<Image>().sprite = upArrow;
    }
    //箭头向下
    public void ChangeArrowDown()
    {
        arrow.GetComponent<Image>().sprite = downArrow;
    }
}
