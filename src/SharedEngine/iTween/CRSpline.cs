/*
 * Catmull-Rom spline over a copy of the given points; Interp maps t in 0..1 across pts.Length - 3
 * sections, and the end points only shape tangents.
 */
using System;
using UnityEngine;

namespace SharedEngine.iTween {
public class CRSpline {
	public Vector3[] pts;
	
	public CRSpline(params Vector3[] pts) {
		this.pts = new Vector3[pts.Length];
		Array.Copy(pts, this.pts, pts.Length);
	}
	
	public Vector3 Interp(float t) {
		int numSections = pts.Length - 3;
		// With 6 points there are 3 sections: t=0.5 gives section 1 with u=0.5, and t=1 clamps to
		// section 2 with u=1.
		int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
	  	float u = t * numSections - currPt;
				
		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];
					
		return .5f * (
			(-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b
		);								
	}
}
}
