using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static state persists across scene loads. EventsControl.Awake resets isWin, and the ResetDeadCount
/// timer resets deadCount.
/// </summary>
public class GameStatus
{
    public static bool isOutEvent = false;
    public static float OutEventPro = 0.6f;

    public static bool isWin = false;

    public static List<Vector2> goals = new List<Vector2>();
    public static List<Vector2> addedGoals = new List<Vector2>();

    public static bool isOutcome = false;

    public static int gameLoop;
    public static Vector2 ourCenter;
    public static Vector2 theirCenter;
    public static int deadCount = 0;
}
