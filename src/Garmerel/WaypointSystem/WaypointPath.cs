/*
 * Holds a path's waypoint transforms, draws each one as a yellow wire sphere in the editor, and
 * returns their positions as a closed loop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garmerel.WaypointSystem
{
    public class WaypointPath : MonoBehaviour
    {
        private Vector3[] _cachedPositions = new Vector3[0];
        public List<Transform> wayPointArray = new List<Transform>();

        public int CachedPointsLength
        {
            get { return _cachedPositions.Length; }
        }

        private void OnDrawGizmos()
        {
            for (int i = 0; i < wayPointArray.Count; i++)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(wayPointArray[i].position, 1);
            }
        }

        public Vector3[] GetLoopPositions()
        {
            // Built on the first call and reused, so later moves of the transforms or edits to the
            // list are not reflected. Three waypoints give 4 positions with the last equal to the
            // first, and an empty list gives one zero vector.
            if (_cachedPositions.Length == 0)
            {
                _cachedPositions = new Vector3[wayPointArray.Count + 1];
                for (int i = 0; i < wayPointArray.Count; i++)
                {
                    _cachedPositions[i] = wayPointArray[i].position;
                }
                _cachedPositions[wayPointArray.Count] = _cachedPositions[0];
            }

            return _cachedPositions;
        }
    }
}
