/*
 * Moves a timeline-bound GameObject's Rigidbody2D along paths computed by its Seeker. On the first
 * frame after a graph start, it fetches the components and requests a path to firstTarget, which
 * is given in the parent's local space. Later frames periodically request a path to a random goal
 * drawn from GameStatus.goals and GameStatus.addedGoals. Each frame the body steps toward the
 * current waypoint, and FoundPath swaps in a new path whenever one arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using Pathfinding;
using DG.Tweening;

public class PathBehaviour : PlayableBehaviour
{
    public List<Vector2> targets;// 路点

    public Vector2 firstTarget;

    /// <summary>
    /// Set by OnGraphStart and cleared by the first ProcessFrame, which does setup instead of
    /// moving.
    /// </summary>
    bool isStart = true;

    public bool isFirstTarget = true;

    public Rigidbody2D rigidbody;

    public  Seeker seeker;

    private Path path;
    private int currentWaypoint;

    public float speed = 1f;//沿路径移动的速度

    public bool isEnd;//整个物体开启mask时为false,这是就没有动画，关闭动画，物体开始移动状态

    public bool isrefresh;//增加背离路点的重设信号

    /// <summary>
    /// Playable time of the last path request or play start; refresh intervals are measured from
    /// it.
    /// </summary>
    double timer = 0f;//计时器

    public GameObject parent;//本对象的父对象，为了实现坐标转换 塔 只与一条路点关联，根据敌对阵和方向可确定路点组

    public override void OnGraphStart(Playable playable)//该函数在动画开始前调用
    {
        isStart = true;
        isFirstTarget = true;
        isrefresh = false;
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        timer = playable.GetTime();
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        isEnd = true;
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        GameObject trackBinding = playerData as GameObject;//物体
        if (isStart)
        {
            rigidbody = trackBinding.GetComponent<Rigidbody2D>();//获得返回值
            seeker = trackBinding.GetComponent<Seeker>();//获得返回值
            isStart = false;

            // Targets are stored relative to parent and converted to world space, because the
            // seeker starts from the body's world position.
            Vector3 firstTargetWorld = parent.transform.TransformPoint(new Vector3(firstTarget.x, firstTarget.y, 0f));

            seeker.StartPath(rigidbody.position, firstTargetWorld, FoundPath);
            return;
        }

        // Example: after a path request at time 0 with isFirstTarget set, the first refresh waits
        // until more than 5 seconds have passed. After that isFirstTarget is false, and a refresh
        // comes each time more than 3 seconds pass.
        if (playable.GetTime()-timer > 3f)
        {
            if (!isFirstTarget)
            {
                isrefresh = true;
                timer = playable.GetTime();
            }
            else if (playable.GetTime() - timer > 5f)
            {
                isrefresh = true;
                timer = playable.GetTime();
                isFirstTarget = false;
            }


        }

        if (isrefresh)
        {
            Vector2 goal;
            int goalCount = GameStatus.goals.Count;

            // Draws uniformly over both lists. With 4 goals and 2 added goals, num runs from 0 to
            // 5, and 4 and 5 map to addedGoals[0] and addedGoals[1]. If both lists are empty, num
            // is 0 and indexing throws.
            int num = Random.Range(0, (GameStatus.goals.Count + GameStatus.addedGoals.Count));//动态产生随机数

            if (num < goalCount)
            {
                goal = GameStatus.goals[num];
            }
            else
            {
                goal = GameStatus.addedGoals[num - goalCount];
            }

            Vector3 goalWorld = parent.transform.TransformPoint(new Vector3(goal.x, goal.y, 0f));

            // While an earlier request is still running, isrefresh stays set and a new goal is
            // drawn on the next frame.
            if(seeker.IsDone())
            {
                seeker.StartPath(rigidbody.position, goalWorld, FoundPath);
                isrefresh = false;
                timer = playable.GetTime();
            }
        }

        // 沿找到的路径逐个路点移动
        if (path != null && currentWaypoint < path.vectorPath.Count)
        {
            Vector2 waypoint = path.vectorPath[currentWaypoint];
            rigidbody.position = Vector2.MoveTowards(rigidbody.position, waypoint, speed * info.deltaTime);
            // Within 0.01 units the waypoint counts as reached; after the last one the body stays
            // put until a new path arrives.
            if (Vector2.Distance(rigidbody.position, waypoint) < 0.01f)
            {
                currentWaypoint++;
            }
        }

    }

    // 关键点算好，这个函数生成寻路路径
    void FoundPath(Path p)
    {
        // A failed path is ignored, so the body keeps following its previous path.
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
            
        }
    }

    // 协成
    IEnumerator GoToGoal()
    {
        // Prefers goals added by tower changes whenever any exist and waits one second before
        // asking the seeker; it does nothing once isEnd is set.
        if (!isEnd)
        {
            if (GameStatus.addedGoals.Count > 0)//优先选择重建塔的坐标
            {
                int num = Random.Range(0, GameStatus.addedGoals.Count);
                Vector2 target = GameStatus.addedGoals[num];
                yield return new WaitForSeconds(1f);
                if (seeker.IsDone())
                {
                    seeker.StartPath(rigidbody.position, target, FoundPath);
                }

            }
            else
            {
                int num = Random.Range(0, GameStatus.goals.Count);
                Vector2 target = GameStatus.goals[num];
                yield return new WaitForSeconds(1f);
                if (seeker.IsDone())
                {
                    seeker.StartPath(rigidbody.position, target, FoundPath);
                }

            }
        }
          
    }
}
