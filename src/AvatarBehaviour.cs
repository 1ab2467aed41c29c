/*
 * Runs a timed tower-destruction script for two sides on a Timeline clip, using DOTween to slide
 * each side's tower mask objects toward fixed target positions. When a clip plays with
 * EventsControl.isStart set, it publishes the crystal goals, resets the three tower indices for
 * each side, rolls two event times within the clip and starts the first tower change. Later frames
 * react to the EventsControl.isEvent and isFinal flags, which are set elsewhere. Each time, a roll
 * against EventsControl.winPro chooses which side's lists to use. Finished moves append road
 * waypoints to addedGoals, the same list object that is published as GameStatus.addedGoals, so
 * path followers can pick them as new targets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Pathfinding;
using DG.Tweening;

public class AvatarBehaviour : PlayableBehaviour
{
    public List<Vector2> goals;//水晶坐标

    public List<Vector2> addedGoals = new List<Vector2>();//新产生的水晶坐标

    /// <summary>
    /// Indexed by tower number, and each array needs at least two waypoints: element 0 is added
    /// when a mask reaches its halfway point and element 1 when it arrives.
    /// </summary>
    public List<Vector2[]> ourRoadGoals = new List<Vector2[]>();//已方路点

    public List<Vector2[]> theirRoadGoals = new List<Vector2[]>();//敌方路点

    /// <summary>
    /// For each side, masks, targets and road goals are parallel lists indexed by the same tower
    /// number from 0 to 2. A target whose x is 0 makes the mask move only along y; any other target
    /// makes it move only along x.
    /// </summary>
    public List<GameObject> ourMasks = new List<GameObject>();//已方塔的毁掉重建相关

    public List<Vector2> ourTrans = new List<Vector2>();//已方塔的毁掉重建相关

    public List<GameObject> theirMasks = new List<GameObject>();//敌方塔的毁掉重建相关

    public List<Vector2> theirTrans = new List<Vector2>();//敌方塔的毁掉重建相关
    /// <summary>
    /// Copied into ourIndex and theirIndex at each start, so each side begins with indices 0, 1 and
    /// 2 available.
    /// </summary>
    private int[] indexs = new int[] { 0, 1, 2 };
    /// <summary>
    /// Holds the indices not yet chosen. A chosen index is removed by value, and because the values
    /// are distinct this drops exactly that tower.
    /// </summary>
    public List<int> ourIndex = new List<int>();//已方塔的毁掉重建相关
    public List<int> theirIndex = new List<int>();//敌方塔的毁掉重建相关

    /// <summary>
    /// Counts the isEvent signals since start. Phase 1 targets towerPhase2 and phase 2 targets a
    /// fixed 36 seconds.
    /// </summary>
    private int phase = 1;//阶段


    
    public Vector2 ourCenterGoal;

    public GameObject ourTowerMaskCenter;

    public Vector2 ourTransCenter;//已方中间塔的毁掉重建相关

    public Vector2 theirCenterGoal;

    public GameObject theirTowerMaskCenter;

    public Vector2 theirTransCenter;//敌方中间塔的毁掉重建相关

    /// <summary>
    /// Clip duration in seconds, captured at start; CheckFailTower measures the time left in the
    /// clip against it.
    /// </summary>
    float allTime = 0f;

    /// <summary>
    /// Publishes the centers when the graph starts, so readers of GameStatus see them from the
    /// first processed frame.
    /// </summary>
    public override void OnGraphStart(Playable playable)
    {
        GameStatus.isOutcome = false;
        GameStatus.ourCenter = ourCenterGoal;
        GameStatus.theirCenter = theirCenterGoal;
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        // isEvent is a one-shot signal that is cleared at the end of this block, so each signal
        // destroys exactly one tower.
        if (EventsControl.isEvent)
        {
            float pro = Random.Range(0f, 1f);//投骰子决定哪边获取优势
            float onceTime=0f;//塔单次毁掉重建的时间
            // onceTime is an absolute playable time, not a duration. Example: with towerPhase2
            // rolled as 30, the first event aims to finish by time 30 and the second by time 36.
            switch (phase)
            {
                case 1:
                    onceTime = EventsControl.towerPhase2;
                    phase=phase + 1;
                    break;
                case 2:
                    onceTime =36f;
                    phase = phase + 1;
                    break;
            }
            // pro is uniform between 0 and 1, so this branch runs with chance 1 - winPro; for a
            // winPro of 0.3 that is 70 percent.
            if (pro > EventsControl.winPro)//己方获得优势
            {
                // The index list must be non-empty here, because Random.Range(0, 0) returns 0 and
                // indexing an empty list throws.
                int num1 = Random.Range(0, ourIndex.Count);//随机摧毁对方一个塔
                num1 = ourIndex[num1];
                ourIndex.Remove(num1);//将要槽毁的塔的下标从塔的下标集合中移除，防止重复摧毁
                ChangeTower(playable.GetTime(), onceTime, ourMasks, ourTrans, ourRoadGoals, num1, ourIndex);
            }
            else
            {
                int num1 = Random.Range(0, theirIndex.Count);//随机摧毁对方一个塔
                num1 = theirIndex[num1];
                theirIndex.Remove(num1);


                ChangeTower(playable.GetTime(), onceTime, theirMasks, theirTrans, theirRoadGoals, num1, theirIndex);
            }
            EventsControl.isEvent = false;
            
        }
        // In the final stage, every tower still listed for the chosen side moves at once, then
        // that side's center mask moves, and the center is added as a goal only after it arrives.
        if (EventsControl.isFinal)//决战
        {
            float pro = Random.Range(0f, 1f);//投骰子决定哪边获取优势
            float changedTime;//随机真实实际时间
            // Here a roll below winPro sets isWin and runs the their-side lists, so this branch
            // runs with chance winPro.
            if (pro < EventsControl.winPro)//己方获得优势
            {
                GameStatus.isWin = true;//设置结束属性
                Sequence mySequence = DOTween.Sequence();
                // CheckFailTower inserts the tower moves at the start of the sequence and returns
                // the clip time left after them, which the center mask splits into two equal
                // halves.
                changedTime = CheckFailTower(theirIndex, (float)playable.GetTime(), theirMasks, theirTrans, theirRoadGoals, mySequence);

                // The center first moves to the midpoint between where it is now and its target,
                // then to the target. Append places both moves after the inserted tower tweens.
                Vector3 transition2 = theirTowerMaskCenter.transform.localPosition;
                mySequence.Append(theirTowerMaskCenter.transform.DOLocalMove(new Vector3((theirTransCenter.x + transition2.x) / 2, (theirTransCenter.y + transition2.y) / 2, 0f), changedTime / 2))
                    .Append(theirTowerMaskCenter.transform.DOLocalMove(new Vector3(theirTransCenter.x, theirTransCenter.y, 0f), changedTime / 2)).OnComplete(() =>
                {
                    AddFinalGoal(theirCenterGoal);
                });

                
            }
            else
            {
                GameStatus.isWin = false;
                Sequence mySequence = DOTween.Sequence();
                changedTime = CheckFailTower(ourIndex, (float)playable.GetTime(), ourMasks, ourTrans, ourRoadGoals, mySequence);

                Vector3 transition2 = ourTowerMaskCenter.transform.localPosition;
                mySequence.Append(ourTowerMaskCenter.transform.DOLocalMove(new Vector3((ourTransCenter.x + transition2.x) / 2, (ourTransCenter.y + transition2.y) / 2, 0f), changedTime / 2))
                    .Append(ourTowerMaskCenter.transform.DOLocalMove(new Vector3(ourTransCenter.x, ourTransCenter.y, 0f), changedTime / 2)).OnComplete(() =>
                {
                    AddFinalGoal(ourCenterGoal);
                });

                
            }
            EventsControl.isFinal = false;
        }
    }
    
    /// <summary>
    /// PauseAll pauses every DOTween tween, not only those started here; OnBehaviourPlay resumes
    /// them with PlayAll.
    /// </summary>
    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        DOTween.PauseAll();
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        // isStart is consumed here, so only the first play after it is set runs the setup. Later
        // plays, such as resuming after a pause, only resume tweens.
        if (EventsControl.isStart)
        {
            // These assignments share the list objects rather than copying them. Clearing
            // addedGoals below therefore also empties GameStatus.addedGoals, and later AddGoal
            // calls show up there.
            GameStatus.goals = goals;
            GameStatus.addedGoals = addedGoals;
            addedGoals.Clear();

            ourIndex.Clear();
            theirIndex.Clear();
            ourIndex.AddRange(indexs);
            theirIndex.AddRange(indexs);

            phase = 1;

            allTime = (float)playable.GetDuration();
            // Example: a 60-second clip rolls towerPhase1 between 12 and 20 and towerPhase2
            // between 15 and 40.
            EventsControl.towerPhase1 = Random.Range(allTime / 5, allTime / 3);//随机出这边塔被摧毁的实际时间
            EventsControl.towerPhase2 = Random.Range(allTime / 4, (2 * allTime / 3));//随机出这边塔被摧毁的实际时间
            Debug.Log("阶段1:" + EventsControl.towerPhase1.ToString());
            Debug.Log("阶段2:" + EventsControl.towerPhase2.ToString());

            float pro = Random.Range(0f, 1f);//投骰子决定哪边获取优势
            if (pro > EventsControl.winPro)//己方获得优势
            {
                int num1 = Random.Range(0, ourIndex.Count);//随机摧毁对方一个塔
                num1 = ourIndex[num1];
                ourIndex.Remove(num1);//将要槽毁的塔的下标从塔的下标集合中移除，防止重复摧毁

                // towerPhase1 is an absolute playable time; ChangeTower turns it into a duration
                // measured from now.
                ChangeTower(playable.GetTime(), EventsControl.towerPhase1, ourMasks, ourTrans, ourRoadGoals, num1, ourIndex);
            }
            else
            {
                int num1 = Random.Range(0, theirIndex.Count);//随机摧毁对方一个塔
                num1 = theirIndex[num1];
                theirIndex.Remove(num1);


                ChangeTower(playable.GetTime(), EventsControl.towerPhase1, theirMasks, theirTrans, theirRoadGoals, num1, theirIndex);
            }
            EventsControl.isStart = false;
        }
        else
        {
            DOTween.PlayAll();
        }
    }

    /// <summary>
    /// Moves a tower mask along one axis in two steps: to the halfway point, then to the end; each
    /// step completion adds one road waypoint of that tower as a new goal, and the mask is hidden
    /// at the end.
    /// </summary>
    private void ChangeTower(double time,float targetTime, List<GameObject> mask, List<Vector2> trans,List<Vector2[]> theGoals, int num,List<int> indexs1)
    {
        // Time left until targetTime; the first half-move always takes half of it.
        var changedTime = targetTime - (float)time;//插入后区间 随机  时间开始

        // Example: at time 5 with targetTime 17, changedTime is 12 and tween1 lasts 6 seconds.
        // changedTime2 falls between 6 and 12; if it is 8, tween2 lasts 4, and the mask finishes
        // at 15. The whole move takes between three quarters and all of the time left.
        var changedTime2 = Random.Range(changedTime / 2, changedTime);//随机现在是被摧毁的时候


        Vector3 transition = mask[num].transform.localPosition;//取原来的坐标
        Vector3 transition1;


        Tween tween1, tween2;
        // Only the axis chosen by the target moves; the other coordinate keeps the mask's current
        // value.
        if (trans[num].x == 0)
        {
            transition1 = new Vector3(transition.x, trans[num].y, 0f);
            tween1 = mask[num].transform.DOLocalMove(new Vector3(transition1.x, (transition1.y + transition.y) / 2, 0f), changedTime / 2).OnComplete(() =>
            {
                AddGoal(theGoals[num][0]);
            });
            tween2 = mask[num].transform.DOLocalMove(new Vector3(transition1.x, transition1.y, 0f), changedTime2 / 2).OnComplete(() =>
             {
                 AddGoal(theGoals[num][1]);
             });
        }
        else
        {
            transition1 = new Vector3(trans[num].x, transition.y, 0f);
            tween1 = mask[num].transform.DOLocalMove(new Vector3((transition1.x + transition.x) / 2, transition1.y, 0f), changedTime / 2).OnComplete(() =>
            {
                AddGoal(theGoals[num][0]);
            });
            tween2 = mask[num].transform.DOLocalMove(new Vector3(transition1.x, transition1.y, 0f), changedTime2 / 2).OnComplete(() =>
            {
                AddGoal(theGoals[num][1]);
            });
        }

        // Both tweens are appended, so the second starts only after the first, and HideMask runs
        // once the mask reaches its end point.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(tween1).Append(tween2).OnComplete(() =>
        {
            HideMask(mask, num);
            
        });
    }

    void HideMask(List<GameObject> mask, int num)
    {
        mask[num].SetActive(false);
    }

    private void AddGoal(Vector2 goal)
    {
        // Appends to the list shared with GameStatus.addedGoals, so path followers can choose the
        // new point on their next refresh.
        addedGoals.Add(goal);
    }

    /// <summary>
    /// Works like AddGoal, but in the shown code it is called only for a center goal after the
    /// final center move.
    /// </summary>
    void AddFinalGoal(Vector2 goal)
    {
        addedGoals.Add(goal);
    }

    private float CheckFailTower(List<int> index, float now, List<GameObject> mask, List<Vector2> trans, List<Vector2[]> theGoals, Sequence mySequence)
    {
        // Example: with allTime 60 and now 20, changedTime falls between 10 and 20. If it is 16,
        // every remaining tower moves over 16 seconds and 24 is returned, so the center's two
        // 12-second halves end at 60.
        var changedTime = Random.Range((allTime - now) / 4, (allTime - now) / 2);//随机现在是被摧毁的时候  按第二次摧毁来算，保证顺利摧毁
        if (index.Count > 0)
        {
            for (int i=0;i<index.Count;i++)
            {
                // num is declared inside the loop, so each completion callback keeps its own tower
                // index.
                int num =  index[i];
                Vector3 transition = mask[num].transform.localPosition;//取原来的坐标
                Vector3 transition1;
                if (trans[num].x == 0)
                {
                    transition1 = new Vector3(transition.x, trans[num].y, 0f);
                }
                else
                {
                    transition1 = new Vector3(trans[num].x, transition.y, 0f);
                }

                // Inserting at 0 makes all remaining towers move in parallel. Each goes straight
                // to its end point, adds only waypoint 1 and is then hidden.
                mySequence.Insert(0,mask[num].transform.DOLocalMove(transition1, changedTime, false).OnComplete(() =>
                {
                    AddGoal(theGoals[num][1]);
                    HideMask(mask, num);
                }));
            }
        }
        

        // If no towers remain, the sequence has no leading tweens, so the center starts moving at
        // once but still takes only this reduced time.
        return allTime - changedTime - now;
    }
}
