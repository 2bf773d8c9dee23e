// Stand-in for the Clipper polygon library's types that the game names; Execute hands on to the Clipper2 package (EvenOdd fill, collinear points removed).
using System.Collections.Generic;
using Clipper2Lib;
using UnityEngine;

namespace ClipperLib
{
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }
    public enum PolyType { ptSubject, ptClip }

    // Integer point in the ground plane: x and z of a world point, in millimetres.
    public struct IntPoint
    {
        const double Scale = 1000.0;
        public long X;
        public long Y;
        public IntPoint(long x, long y) { X = x; Y = y; }
        public IntPoint(Vector3 p) { X = (long)System.Math.Round(p.x * Scale); Y = (long)System.Math.Round(p.z * Scale); }
        public Vector3 ToVector3() { return new Vector3((float)(X / Scale), 0f, (float)(Y / Scale)); }
    }

    public class TEdge { }

    public class PolyNode
    {
        protected internal List<PolyNode> m_Childs = new List<PolyNode>();
    }

    public class Clipper
    {
        readonly Paths64 subject = new Paths64(), clip = new Paths64();

        /// <summary>
        /// This always returns true and never reads closed, so an open path is clipped as a closed
        /// polygon. Clipper itself returns true only when some path was added, and it rejects an
        /// open clip path.
        /// </summary>
        public bool AddPaths(List<List<IntPoint>> paths, PolyType polyType, bool closed)
        {
            foreach (List<IntPoint> path in paths)
            {
                var p = new Path64(path.Count);
                foreach (IntPoint pt in path) p.Add(new Point64(pt.X, pt.Y));
                (polyType == PolyType.ptSubject ? subject : clip).Add(p);
            }
            return true;
        }

        public bool Execute(ClipType clipType, List<List<IntPoint>> solution)
        {
            var c = new Clipper64 { PreserveCollinear = false };
            c.AddSubject(subject);
            c.AddClip(clip);
            var result = new Paths64();
            bool ok = c.Execute(Map(clipType), FillRule.EvenOdd, result);
            solution.Clear();
            foreach (Path64 p in result)
            {
                var path = new List<IntPoint>(p.Count);
                foreach (Point64 pt in p) path.Add(new IntPoint(pt.X, pt.Y));
                solution.Add(path);
            }
            return ok;
        }

        static Clipper2Lib.ClipType Map(ClipType t)
        {
            switch (t)
            {
                case ClipType.ctUnion: return Clipper2Lib.ClipType.Union;
                case ClipType.ctDifference: return Clipper2Lib.ClipType.Difference;
                case ClipType.ctXor: return Clipper2Lib.ClipType.Xor;
            }
            return Clipper2Lib.ClipType.Intersection;
        }
    }
}
