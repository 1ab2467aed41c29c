/*
 * Keeps the two team scores shown in their Text fields and drives a broadcast banner that fades
 * in, holds and fades out using DOTween. Scores change only through the add methods, either called
 * directly or through the ScoreManager delegate. Banner pictures are picked by index into
 * bcSprites.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//控制游戏地图的脚本
public class MapGameControl : MonoBehaviour
{
    //积分
    private int ourScore;
    private int theirScore;

    public Text ourScoreT;
    public Text theirScoreT;


    //被动触发的广播区域
    public GameObject broadCast;
    SpriteRenderer bcSprite;
    //触发不同的被动广播展示不同的sprite
    public List<Sprite> bcSprites;

    //方法声明
    public delegate void ScoreManager(int num);
    

    private void Awake()
    {
        bcSprite = broadCast.GetComponent<SpriteRenderer>();
        bcSprite.color = new Color(1, 1, 1, 0);
        // Starts the banner fully transparent and resets the time scale, which Quick raises to 5,
        // so the map opens at normal speed.
        Time.timeScale = 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        ourScore = 0;
        theirScore = 0;
        ourScoreT.text = ourScore.ToString();
        theirScoreT.text = theirScore.ToString();

        bcSprite.DOFade(1, 1);
        GameStatus.deadCount = 0;
    }

    /// <summary>
    /// Runs the given handler with num. For example, ChangeScore(3, ChangeOurS) adds 3 to our score
    /// and refreshes its text.
    /// </summary>
    public void ChangeScore(int num,ScoreManager Change)
    {
        Change(num);
    }

    public void ChangeOurS(int num)
    {
        ourScore += num;
        ourScoreT.text = ourScore.ToString();
    }

    public void ChangeTheirS(int num)
    {
        theirScore += num;
        theirScoreT.text = theirScore.ToString();
    }

    public void ChangeBroadCasts(int type)
    {
        Debug.Log("type:" + type.ToString());
        if (type < bcSprites.Count)
        {
            bcSprite.sprite = bcSprites[type];
            // Fades back in unless already fully shown, so a new announcement also overrides a
            // fade-out still in progress.
            if (bcSprite.color.a < 1)
            {
                bcSprite.DOFade(1, 1);
            }

            StartCoroutine(Hidesprite());
        }
        else
        {
            Debug.Log("序号超过列表大小啦");
        }
    }

    //播报消失
    public void HideBroadCast()
    {
        bcSprite.DOFade(0, 1);
    }

    IEnumerator Hidesprite()
    {
        // WaitForSeconds counts scaled time, so after Quick the banner hides after 0.4 real
        // seconds. Each announcement starts its own timer.
        yield return new WaitForSeconds(2);
        HideBroadCast();
    }

    //游戏快进
    public void Quick()
    {
        Time.timeScale = 5;
    }

}
