/*
 * Declares supporting types for the ClipperLib clipping engine: a polygon tree that tracks every
 * node it holds, an intersection record and its sort order, and linked-list nodes for local
 * minima, scanbeams, output points and joins.
 */
using System.Collections.Generic;
using System.IO;

namespace ClipperLib
{
    using Path = List<IntPoint>;
    using Paths = List<List<IntPoint>>;

    public class PolyTree: PolyNode
    {
        internal List<PolyNode> m_AllPolys = new List<PolyNode>();

        ~PolyTree()
        {
            Clear();
        }

        /// <summary>
        /// Nulls each tracked node before emptying the list, then drops the top-level children; the
        /// finalizer also calls this.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
                return m_Childs[0];
            else
                return null;
        }

        public int Total
        {
            get {
                // Counts every tracked node, minus one when the first child is not the first
                // tracked node.
                int result = m_AllPolys.Count;
                //with negative offsets, ignore the hidden outer polygon ...
                if (result > 0 && m_Childs[0] != m_AllPolys[0]) result--;
                return result;
            }
        }
    }

    public class IntersectNode
    {
        internal TEdge Edge1;
        internal TEdge Edge2;
        internal IntPoint Pt;
    }

    public class MyIntersectNodeSort : IComparer<IntersectNode>
    {
        public int Compare(IntersectNode node1, IntersectNode node2)
        {
            // Orders by descending Y: node1 at Y 5 and node2 at Y 3 give -2, which returns -1, so
            // node1 sorts first.
            var i = node2.Pt.Y - node1.Pt.Y;
            if (i > 0) return 1;
            else if (i < 0) return -1;
            else return 0;
        }
    }

    internal class LocalMinima
    {
        internal long Y;
        internal TEdge LeftBound;
        internal TEdge RightBound;
        internal LocalMinima Next;
    }

    internal class Scanbeam
    {
        internal long Y;
        internal Scanbeam Next;
    }

    internal class OutPt
    {
        internal int Idx;
        internal IntPoint Pt;
        internal OutPt Next;
        internal OutPt Prev;
    }

    internal class Join
    {
        internal OutPt OutPt1;
        internal OutPt OutPt2;
        internal IntPoint OffPt;
    }
}
