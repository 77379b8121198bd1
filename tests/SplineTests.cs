/*
 * Checks CubicSpline's evaluation, resampling, baking, cutting and bounding FatLine, plus
 * InteractiveSpline's world measures, against coordinates that can be worked by hand. Most tests
 * share one three-node spline, so expected points follow from the cubic Bezier formula on its
 * handles.
 */
using UnityEngine;
using Xunit;
using static Sim;

public class SplineTests {
	// Nodes at (0,0,0), (6,3,0) and (12,0,0); the end handles mirror to (-2,0,0) and (14,0,0).
	static CubicSpline Spline() {
		// The middle node (6,3,0) is the midpoint of (4,3,0) and (8,3,0); a mirrored end handle is
		// twice the node minus its inner handle, 0 - 2 = -2.
		return new CubicSpline(new[] { V(0, 0, 0), V(2, 0, 0), V(4, 3, 0), V(8, 3, 0), V(10, 0, 0), V(12, 0, 0) });
	}

	[Fact]
	public void PointDataAt_FollowsTheSegmentsAndMirrorsTheEndHandles() {
		CubicSpline s = Spline();
		// maxParam is the index of the last node, so an empty spline gives -1; PointAt(7) is held
		// at the end.
		Assert.Equal(2, s.maxParam);
		Assert.Equal(-1, new CubicSpline().maxParam);
		Near(V(-2, 0, 0), s.parsedCoords[0].intan);
		Near(V(14, 0, 0), s.parsedCoords[2].outtan);
		Near(V(0, 0, 0), s.PointAt(0));
		Near(V(6, 3, 0), s.PointAt(1));
		Near(V(12, 0, 0), s.PointAt(7));
		// Worked: on the segment (6,3), (8,3), (10,0), (12,0) at t 0.5, x = (6 + 24 + 30 + 12) / 8
		// = 9 and y = (3 + 9) / 8 = 1.5.
		Near(V(9, 1.5f, 0), s.PointAt(1.5f));
		Vector3[] data = s.PointDataAt(0.5f);
		// data[1] and data[2] are the split handles at t 0.5: averaging (1,0) and (3,1.5) gives
		// (2,0.75), and (3,1.5) with (5,3) gives (4,2.25).
		Near(V(3, 1.5f, 0), data[0]);
		Near(V(2, 0.75f, 0), data[1]);
		Near(V(4, 2.25f, 0), data[2]);
	}

	[Fact]
	public void ResampledSpline_SpacesNodesEvenlyAndEndsOnTheLastNode() {
		CubicSpline r = Spline().resampledSpline(1);
		Assert.True(r.maxParam > 10);
		for(int i = 1; i < r.maxParam; i++) {
			Assert.InRange((r.parsedCoords[i].coord - r.parsedCoords[i - 1].coord).magnitude, 0.99f, 1.01f);
		}
		Assert.True((r.parsedCoords[r.maxParam].coord - r.parsedCoords[r.maxParam - 1].coord).magnitude <= 1.01f);
		Near(V(12, 0, 0), r.parsedCoords[r.maxParam].coord);
		Near(V(0, 0, 0), r.parsedCoords[0].coord);
		// Away from the origin the first handle still lies one unit along the curve.
		CubicSpline far = new CubicSpline(new[] { V(0, 0, 5), V(2, 0, 5), V(4, 0, 5), V(6, 0, 5) });
		Near(V(1, 0, 5), far.resampledSpline(1).parsedCoords[0].outtan);
	}

	[Fact]
	public void BakedSpline_PassesThroughTheSamplesWithHandlesAlongTheCurve() {
		CubicSpline s = Spline();
		CubicSpline b = s.bakedSpline(4);
		Assert.Equal(4, b.maxParam);
		for(int i = 0; i <= 4; i++) {
			// Baked node i must match the source at parameter i * 0.5, and baked midpoints its
			// quarter points within 0.1.
			Near(s.PointAt(i * 0.5f), b.PointAt(i), 0.05f);
		}
		for(int i = 0; i < 4; i++) {
			Near(s.PointAt(i * 0.5f + 0.25f), b.PointAt(i + 0.5f), 0.1f);
		}
	}

	[Fact]
	public void InteractiveSpline_MeasuresItsWorldSpline() {
		Engine.Reset();
		GameObject go = new GameObject("rail");
		go.transform.position = V(10, 0, 0);
		go.transform.localScale = V(2, 2, 2);
		InteractiveSpline rail = go.AddComponent<InteractiveSpline>();
		rail.localCoords = new[] { V(0, 0, 0), V(1, 0, 0), V(4, 0, 0), V(6, 0, 0) };
		Engine.Step();
		// World nodes at (10,0,0) and (22,0,0): squared distance 144, three samples a unit.
		Near(V(22, 0, 0), rail.worldSpline.PointAt(1));
		Assert.Equal(432, rail.gizmoSteps);
		Assert.Equal(12, rail.arcLength, 3);
		rail.detailPerUnit = 0;
		Assert.Equal(1, rail.gizmoSteps);
		Assert.Equal(12, rail.arcLength, 3);
		go.transform.localScale = V(0.5f, 0.5f, 0.5f);
		Engine.Step();
		Assert.Equal(0, rail.gizmoSteps);
		Assert.Equal(0, rail.arcLength);
	}

	[Fact]
	public void LineSegmentAndFatLine_MeasureDistances() {
		FatLine f = new FatLine(V(0, 0, 0), V(10, 0, 0), 2);
		// For the line from 0 to 10 on x, (15,3,0) lies at parameter 1.5, sqrt(25 + 9) from the
		// end and 3 from the unclamped axis.
		Assert.Equal(5, f.DistanceAlongLine(V(5, 3, 0)), 4);
		Assert.Equal(1.5f, f.ParameterAlongLine(V(15, 3, 0)), 4);
		Assert.Equal(Mathf.Sqrt(34), f.DistanceToPoint(V(15, 3, 0)), 4);
		Assert.Equal(3, f.DistanceToUnclampedPoint(V(15, 3, 0)), 4);
		Assert.Equal(34, f.SqrDistanceToPoint(V(15, 3, 0)), 3);
		Near(V(15, 0, 0), f.ProjectedPoint(V(15, 3, 0), false));
		Assert.True(f.ContainsPoint(V(5, 2, 0)));
		Assert.False(f.ContainsPoint(V(5, 2.1f, 0)));
		Assert.False(f.ContainsPoint(V(-2.1f, 0, 0)));
		// Shell distances subtract the radius 2: 5 - 2 = 3 and 3 - 2 = 1.
		Assert.Equal(3, f.ShellDistanceToPoint(V(5, 5, 0)), 4);
		Assert.Equal(1, f.ShellDistanceToUnclampedPoint(V(20, 3, 0)), 4);
		Near(V(5, 2, 0), f.PointOnShell(V(5, 5, 0)));
		Near(V(5, 0, 0), f.PointOnShell(V(5, 0, 0)));
	}

	[Fact]
	public void GetFatLine_HoldsEveryNodeAndHandle() {
		CubicSpline s = Spline();
		FatLine f = s.GetFatLine();
		Near(V(0, 0, 0), f.start);
		Near(V(12, 0, 0), f.end);
		// Radius 3 is the y of the middle node, the furthest point from the axis.
		Assert.Equal(3, f.radius, 4);
		foreach(Vector3 p in new[] { V(0, 0, 0), V(2, 0, 0), V(4, 3, 0), V(6, 3, 0), V(8, 3, 0), V(10, 0, 0), V(12, 0, 0) }) {
			Assert.True(f.ContainsPoint(p), "holds " + p);
		}
	}

	[Fact]
	public void CutAtParam_SplitsIntoTwoUsableHalvesAtThePoint() {
		CubicSpline s = Spline();
		CubicSpline[] late = s.CutAtParam(1.5f);
		// Cutting at 1.5 keeps two full segments ending at (9,1.5,0) before one segment to the
		// end; 0.5 gives one then two.
		Assert.Equal(2, late[0].maxParam);
		Near(V(0, 0, 0), late[0].PointAt(0));
		Near(V(6, 3, 0), late[0].PointAt(1));
		Near(V(9, 1.5f, 0), late[0].PointAt(2));
		Assert.Equal(1, late[1].maxParam);
		Near(V(9, 1.5f, 0), late[1].PointAt(0));
		Near(V(12, 0, 0), late[1].PointAt(1));
		
		CubicSpline[] early = s.CutAtParam(0.5f);
		Assert.Equal(1, early[0].maxParam);
		Near(V(3, 1.5f, 0), early[0].PointAt(1));
		Assert.Equal(2, early[1].maxParam);
		Near(V(3, 1.5f, 0), early[1].PointAt(0));
		Near(V(6, 3, 0), early[1].PointAt(1));
		Near(V(12, 0, 0), early[1].PointAt(2));
	}
}
