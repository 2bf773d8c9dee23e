/*
 * Wraps ClipperLib integer point lists so that Unity Vector3 polygons can be clipped. ClipPath
 * converts one path in each direction. ClipPaths holds several paths and combines two sets through
 * a Clipper run, with - giving the difference and + giving the union, then converts the result
 * back to Vector3 lists.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class ClipPath : List<ClipperLib.IntPoint> {

	public ClipPath(List<ClipperLib.IntPoint> points)
	{
		this.AddRange(points);
	}

	public ClipPath(List<Vector3> points)
	{
		foreach(var pt in points)
		{
			this.Add(new IntPoint(pt));
		}
	}

	public List<Vector3> ToVector3List()
	{
		var lst = new List<Vector3>();
		foreach(var ipt in this)
		{
			lst.Add(ipt.ToVector3());
		}
		return lst;
	}
}

public class ClipPaths : List<List<ClipperLib.IntPoint>> {
	public ClipPaths()
	{
		
	}

	public ClipPaths(List<Vector3> points)
	{
		this.Add(new ClipPath(points));
	}

	/// <summary>
	/// Both sets are added as closed polygons, with the left operand as subject and the right as
	/// clip, so a - b removes b's area from a.
	/// </summary>
	public static ClipPaths operator - (ClipPaths subject, ClipPaths Clip)
	{
		ClipPaths Solution = new ClipPaths();
		Clipper c = new Clipper();
		c.AddPaths(subject, PolyType.ptSubject, true);
		c.AddPaths(Clip, PolyType.ptClip, true);
		c.Execute(ClipType.ctDifference, Solution);
		return Solution;
	}

	public static ClipPaths operator + (ClipPaths subject, ClipPaths Clip)
	{
		ClipPaths Solution = new ClipPaths();
		Clipper c = new Clipper();
		c.AddPaths(subject, PolyType.ptSubject, true);
		c.AddPaths(Clip, PolyType.ptClip, true);
		c.Execute(ClipType.ctUnion, Solution);
		return Solution;
	}



	public List<List<Vector3>> ToVector3Lists()
	{
		var lst = new List<List<Vector3>>();
		foreach(var clipPath in this)
		{
			lst.Add((new ClipPath(clipPath)).ToVector3List());
		}
		return lst;
	}
}
