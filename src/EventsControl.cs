/*
 * Runs in-match events that pause a timeline and offer choices, then the outcome screen.
 * CommonEvent or LastEvent draws an event from EventsSO and fills the choice buttons; Choice shows
 * the picked option's tip; ClickTip closes it, or loads scene 2 once ShowOutcome has run. Static
 * flags hold event and win state for other scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class EventsControl : MonoBehaviour
{
    public  static bool isEvent = false;
    public static bool isFinal = false;
    public static float towerPhase1;
    public static float towerPhase2;
    public static float towerPhase3;
    public GameObject maskUI;
    public GameObject eventWindow;
    public EventsSO eventsSO;
    Event inEvent;
    public Text eventDescription;
    public List<Text> choicesText;
    Choice[] choices;

    string tip;
    public GameObject tipWindow;
    public Text tipText;

    public GameObject outCome;
    public Sprite winIcon;
    public Sprite failIcon;

    public static float winPro = 0.6f;

    bool isShowOutcome;

    public static bool isStart = true;
    public UnityEngine.Playables.PlayableDirector director;

    public int minEvenCount = 1;
    public int eventCount;

    public GameObject arrow;
    public Sprite upArrow;
    public Sprite downArrow;
    private void Awake()
    {
        // Statics keep their values between scene loads, so each load of this scene puts them back
        // to their starting values.
        isEvent = false;
        isFinal = false;
        GameStatus.isWin = false;
        isStart = true;
        isShowOutcome = false;
        winPro = 0.6f;
        towerPhase1 = 0f;
        towerPhase2 = 0f;
        towerPhase3 = 0f;
        eventCount = 0;
    }
    // Start is called before the first frame update
    void Start()
    {
        maskUI.SetActive(false);
        eventWindow.SetActive(false);
        outCome.SetActive(false);
    }

    public void CommonEvent(float pro)
    {
        isEvent = true;
        // winPro rises by 0.05 on every call, even when no event is drawn; eventCount rises only
        // when one is shown.
        winPro += 0.05f;
        inEvent = eventsSO.GetInEvent(pro);
        if (inEvent != null)
        {
            director.Pause();
            maskUI.SetActive(true);
            eventWindow.SetActive(true);
            eventDescription.text = inEvent.description;
            choices = inEvent.GetChoices();
            int len = choices.Length;

            // Each Text sits on a button that is its parent: buttons beyond the event's choices
            // are hidden, and choices beyond the button count are not shown.
            for (int i = 0, count = choicesText.Count; i < count; i++)
            {
                if (i >= len)
                {
                    choicesText[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    choicesText[i].transform.parent.gameObject.SetActive(true);
                    choicesText[i].text = choices[i].GetChoice();
                }
            }

            eventCount++;
        }
    }

    public void LastEvent(float pro)
    {
        isFinal = true;
        winPro += 0.05f; 
        // 如果事件数小于最小事件
        if (eventCount < minEvenCount)
        {
            // Forcing pro to 1 makes the final event very nearly certain when too few events have
            // occurred; LastEvent does not raise eventCount.
            pro = 1;
        }
        inEvent = eventsSO.GetInEvent(pro);
        if (inEvent != null)
        {
            director.Pause();
            maskUI.SetActive(true);
            eventWindow.SetActive(true);
            eventDescription.text = inEvent.description;
            choices = inEvent.GetChoices();
            int len = choices.Length;

            for (int i = 0, count = choicesText.Count; i < count; i++)
            {
                if (i >= len)
                {
                    choicesText[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    choicesText[i].transform.parent.gameObject.SetActive(true);
                    choicesText[i].text = choices[i].GetChoice();
                }
            }
        }
        
    }

    public void Choice(int index)
    {
        tip = inEvent.choices[index].GetTip().Item1;
        eventWindow.SetActive(false);
        tipWindow.SetActive(true);

        // Only the first word of the tip is shown, and its last character picks the arrow:
        // "Morale+" gives the up arrow and any other ending the down arrow.
        string first = tip.Split(' ')[0];
        tipText.text = first;
        if (first.Substring(first.Length - 1, 1) == "+")
        {
            ChangeArrowUp();
        }
        else
        {
            ChangeArrowDown();
        }
    }

    public void ClickTip()
    {
        if (!isShowOutcome)
        {
            maskUI.SetActive(false);
            tipWindow.SetActive(false);
            // The event paused the timeline; closing its tip plays it on.
            director.Resume();
        }
        else
        {
            // Reached only after ShowOutcome set isShowOutcome, so the next click leaves for scene
            // 2 in the build list.
            SceneManager.LoadScene(2);
        }
    }

    public void ShowOutcome()
    {
        maskUI.SetActive(true);
        outCome.SetActive(true);
        if (GameStatus.isWin)
        {
            outCome.gameObject.GetComponent<Image>().sprite = winIcon;
        }
        else
        {
            outCome.gameObject.GetComponent<Image>().sprite = failIcon;
        }
        isShowOutcome = true;
        GameStatus.isOutcome = false;
    }

    public void ChangeArrowUp()
    {
        this.arrow.GetComponent<Image>().sprite = upArrow;
    }

    public void ChangeArrowDown()
    {
        this.arrow.GetComponent<Image>().sprite = downArrow;
    }
}
