/*
 * Holds a list of keyframe points of one type, kept in order of their Time, and answers lookups on
 * it without interpolating. AddPoint places each point in time order and replaces an existing
 * point whose time is within 0.0001 of the new one. GetValueAtTime then returns the last point at
 * or before a given time. The non-generic AnimCurveBlock gives blocks of any point type a common
 * base type.
 */
using _1A25B0A83;
using System.Collections.Generic;
using UnityEngine;
using _19480244B;

namespace _19480244B
{
    public abstract class AnimCurveBlock
    {
        protected AnimCurveBlock() { }
    }

    public abstract class AnimCurveBlock<T> : AnimCurveBlock where T : T_4FBFA493
    {
        /// <summary>
        /// Assumed sorted by Time: GetValueAtTime stops at the first later point, so any list
        /// assigned through Points should already be in order.
        /// </summary>
        protected List<T> _coordinates;

        public AnimCurveBlock()
        {
            Points = new List<T>();
        }

        public List<T> Points
        {
            get { return _coordinates; }
            set { _coordinates = value; }
        }

        public System.Type ElementType
        {
            get { return typeof(T); }
        }

        public void ClearPoints()
        {
            _coordinates = new List<T>();
        }

        /// <summary>
        /// With times [0,1,2]: adding 1.5 moves cursor past 1, stops at 2 and inserts at index 2;
        /// adding 1.00005 matches index 1 within tolerance and replaces it; adding -1 goes to index
        /// 0; adding 5 runs past the end and is appended.
        /// </summary>
        public void AddPoint(T_4FBFA493 point)
        {
            if (_coordinates == null)
            {
                _coordinates = new List<T>();
            }

            //First point trivial case
            if (_coordinates.Count == 0)
            {
                _coordinates.Add(point as T);
                return;
            }

            bool removeExisting = false;
            T cursor = _coordinates[0];
            int i = 1;
            // The first point is tested on its own, so a time before or equal to it goes to index
            // 0, and replaces that point when within tolerance.
            if (point.Time < cursor.Time + 0.0001f && point.Time > cursor.Time - 0.0001f)
            {
                i = 0;
                removeExisting = true;
            }
            else if (point.Time < cursor.Time)
            {
                i = 0;
            }
            else
            {
                for (i = 1; i < _coordinates.Count; ++i)
                {
                    if (_coordinates[i].Time < point.Time - 0.0001f)
                    {
                        cursor = _coordinates[i];
                    }
                    else if (_coordinates[i].Time > point.Time - 0.0001f
                        && _coordinates[i].Time < point.Time + 0.0001f)
                    {
                        removeExisting = true;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            if (removeExisting)
            {
                _coordinates.RemoveAt(i);
            }
            
            if (cursor != null)
            {
                _coordinates.Insert(i, point as T);
                return;
            }
        }

        public T GetValueAtTime(float time)
        {
            if (_coordinates == null || _coordinates.Count == 0)
            {
                return null;
            }

            // Starting from the first point means a time earlier than all points still returns the
            // first one: with times [0,1,2], time 1.5 gives the point at 1 and time -1 gives the
            // point at 0.
            T result = _coordinates[0];
            for (int i = 0; i < _coordinates.Count; ++i)
            {
                if (_coordinates[i].Time <= time)
                {
                    result = _coordinates[i];
                }
                else
                {
                    break;
                }
            }

            if (result != null)
            {
                return result;
            }

            return null;
        }

        public T GetFirstValue()
        {
            if (_coordinates == null || _coordinates.Count == 0)
            {
                return null;
            }

            return _coordinates[0];
        }

        public T GetLastValue()
        {
            if (_coordinates == null || _coordinates.Count == 0)
            {
                return null;
            }

            return _coordinates[_coordinates.Count - 1];
        }
    }
}
