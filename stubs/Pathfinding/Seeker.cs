// Replacement for the A* Pathfinding Project's Seeker and Path (Pathfinding), not the package itself: the map
// has no obstacles, so a path is the straight line from start to end, found at once.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            var path = new Path();
            path.vectorPath.Add(start);
            path.vectorPath.Add(end);
            callback?.Invoke(path);
            return path;
        }

        public bool IsDone()
        {
            return true;
        }
    }
}
