/*
 * Holds a Bezier-style spline as a flat list of control points read in pairs, and evaluates,
 * measures, splits and resamples it. Update turns each pair into a SplineNode and must run after
 * coords changes. PointDataAt interpolates between neighbouring nodes, with the integer part of
 * the parameter picking the segment. The baking and resampling methods sample the curve into new
 * splines or point arrays for followers and gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubicSpline {
	public Vector3[] coords = new Vector3[0];
	public SplineNode[] parsedCoords = new SplineNode[0];
	
	public CubicSpline() {
		Update();
	}
	public CubicSpline(Vector3[] inCoords) {
		coords = inCoords;
		Update();
	}
	public int maxParam {
		get {
			// The parameter runs from 0 to the node count minus one; an empty spline gives -1.
			return parsedCoords.Length - 1;
		}
	}
	public float summedSqrLength {
		get {
			float acc = 0;
			for(int i = 0; i < parsedCoords.Length - 1; ++i) {
				// Sums the squared distances between consecutive node coords.
				acc += (parsedCoords[i].coord - parsedCoords[i+1].coord).sqrMagnitude;
			}
			return acc;
		}
	}
	
	public Vector3 GetWorldCoord(int id) {
		// Rebuilds the nodes lazily when coords has changed length.
		if(parsedCoords.Length != coords.Length / 2) {
			Update();
		}
		
		return parsedCoords[id].coord;
	}
	
	public void Update() {
		// An odd trailing coord is ignored, since nodes come only from whole pairs.
		parsedCoords = new SplineNode[coords.Length / 2];
		
		int nodeIndex = 0;
		for(int i = 0; i < coords.Length - 1; i += 2) {
			Vector3 intan  = coords[i];
			Vector3 outtan = coords[i+1];
			if(i == 0) {
				// End handles are mirrored outward: for a two-coord spline (0,0,0),(1,0,0), intan
				// becomes (-1,0,0) and outtan then becomes (3,0,0).
				intan = intan + (intan-outtan);
			}
			if(i == coords.Length - 2) {
				outtan = outtan + (outtan-intan);
			}
			parsedCoords[nodeIndex] = new SplineNode(intan, outtan);
			nodeIndex++;
		}
	}
	
	public Vector3 PointAt(float t) {
		return PointDataAt(t)[0];
	}
	public Vector3[] PointDataAt(float t) {
		int ind = (int)t;
		// With t of 1.25, segment 1 is evaluated at 0.25; any t at or past maxParam returns the
		// last node unchanged.
		float prog = t % 1.0f;
		
		if(ind >= parsedCoords.Length - 1) {
			return new Vector3[3]{parsedCoords[parsedCoords.Length - 1].coord, parsedCoords[parsedCoords.Length - 1].intan, parsedCoords[parsedCoords.Length - 1].outtan};
		}
		
		//http://en.wikipedia.org/wiki/De_Casteljau's_algorithm
		//linear interpolation
		Vector3 a = parsedCoords[ind].coord;
		Vector3 a1 = parsedCoords[ind].outtan;
		Vector3 a2 = parsedCoords[ind+1].intan;
		Vector3 a3 = parsedCoords[ind+1].coord;
		
		Vector3 a11 = (a1 - a) * prog + a;
    	Vector3 a12 = (a2 - a1) * prog + a1;
    	Vector3 a13 = (a3 - a2) * prog + a2;
		
		//quadratic
    	Vector3 a21 = (a12 - a11) * prog + a11;
    	Vector3 a22 = (a13 - a12) * prog + a12;
		
		// Besides the point, returns the two quadratic-stage points, which bracket the curve's
		// tangent there.
		return new Vector3[3]{(a22 - a21) * prog + a21, a21, a22};
	}
	
	public FatLine GetFatLine() {
		// Starts from the chord between the end nodes. It then widens the radius and extends both
		// ends to take in every interior handle and coord.
		FatLine ret = new FatLine(parsedCoords[0].coord, parsedCoords[maxParam].coord, 0);
		
		float maxRadius = 0;
		// These start at the chord's ends, 0 and its length, so the range can only grow beyond the
		// chord itself.
		float minStart = 0;
		float maxEnd = ret.length;
		
		for(int i = 0; i < parsedCoords.Length; i++) {
			if(i != 0) {
				maxRadius = Mathf.Max(maxRadius, ret.DistanceToPoint(parsedCoords[i].intan));
				
				float farAlongIntan = ret.DistanceAlongLine(parsedCoords[i].intan);
				minStart = Mathf.Min(farAlongIntan, minStart);
				maxEnd = Mathf.Max(farAlongIntan, maxEnd);
			}
			if(i != maxParam) {
				maxRadius = Mathf.Max(maxRadius, ret.DistanceToPoint(parsedCoords[i].outtan));
				
				float farAlongOuttan = ret.DistanceAlongLine(parsedCoords[i].outtan);
				minStart = Mathf.Min(farAlongOuttan, minStart);
				maxEnd = Mathf.Max(farAlongOuttan, maxEnd);
			}
			if(i != 0 && i != maxParam) {
				maxRadius = Mathf.Max(maxRadius, ret.DistanceToPoint(parsedCoords[i].coord));
				
				float farAlongCoord = ret.DistanceAlongLine(parsedCoords[i].coord);
				minStart = Mathf.Min(farAlongCoord, minStart);
				maxEnd = Mathf.Max(farAlongCoord, maxEnd);
			}
		}
		
		// A new FatLine, since its squared radius is only set on construction.
		ret = new FatLine(ret.direction * minStart + parsedCoords[0].coord, ret.direction * maxEnd + parsedCoords[0].coord, maxRadius);
		
		return ret;
	}
	
	/// <summary>
	/// Copies the nodes up to the cut's segment into the first list and the later ones into the
	/// second. The cut point and its split handles end the first and begin the second.
	/// </summary>
	public CubicSpline[] CutAtParam(float param) {
		Vector3[] insert = PointDataAt(param);
		List<Vector3> firstSpline = new List<Vector3>();
		List<Vector3> secondSpline = new List<Vector3>();
		for(int i = 0; i < parsedCoords.Length; i++) {
			if(i <= (int)param) {
				if(i == 0) {
					firstSpline.Add(parsedCoords[i].coord);
				} else {
					firstSpline.Add(parsedCoords[i].intan);
				}
				firstSpline.Add(parsedCoords[i].outtan);
				if(i + 1 > (int)param) {
					firstSpline.Add(insert[1]);
					firstSpline.Add(insert[0]);
				}
			} else {
				if(i - 1 == (int)param) {
					secondSpline.Add(insert[0]);
					secondSpline.Add(insert[2]);
				}
				secondSpline.Add(parsedCoords[i].intan);
				if(i == maxParam) {
					secondSpline.Add(parsedCoords[i].coord);
				} else {
					secondSpline.Add(parsedCoords[i].outtan);
				}
			}
		}
		return new CubicSpline[2]{new CubicSpline(firstSpline.ToArray()), new CubicSpline(secondSpline.ToArray())};
	}
	
	public CubicSpline bakedSpline(int sampleCount) {
		CubicSpline temp = new CubicSpline();
		temp.coords = new Vector3[sampleCount + sampleCount + 2];
		// Samples evenly in parameter: maxParam 4 with 8 samples evaluates at 0, 0.5 and so on up
		// to 4, writing two coords per sample.
		float len = (float)maxParam / sampleCount;
		float delta = len / 3.0f;
		
		for(int i = 0; i <= sampleCount; i++) {
			float at = i * len;
			Vector3 coord = PointAt(at);
			Vector3 prev = PointAt(at - delta);
			Vector3 next = PointAt(at + delta);
			Vector3 n = (next - prev).normalized;
			Vector3 ncoord = coord - prev - Vector3.Dot(n, coord - prev)*n;
			prev += ncoord;
			next += ncoord;
			if(i == 0) {
				temp.coords[i+i] = coord;
			} else {
				temp.coords[i+i] = prev;
			}
			if(i == sampleCount) {
				temp.coords[i+i+1] = coord;
			} else {
				temp.coords[i+i+1] = next;
			}
		}
		
		temp.Update();
		return temp;
	}
	
	private const int MAXITERPERSAMPLE = 250;
	public CubicSpline resampledSpline(float sampleSpacing) {
		// Bisects the parameter between the last accepted sample and the end until a point lies
		// sampleSpacing away, within tolerance. That point is added with handles one unit toward
		// its split points. The search restarts for each sample and gives up after 250 steps
		// without a match. It finishes once the end node is within spacing.
		if(parsedCoords.Length == 0) { return new CubicSpline(); }
		float err = 0.05f * 0.05f;
		float err2 = sampleSpacing * sampleSpacing;
		
		List<Vector3> newSpline = new List<Vector3>();
		newSpline.Add(parsedCoords[0].coord);
		newSpline.Add(parsedCoords[0].coord + (parsedCoords[0].outtan - parsedCoords[0].coord).normalized);
		float t0 = 0;
		float t1 = maxParam;
		
		float t2 = (t1-t0) * 0.5f + t0;
		Vector3 prevCoord = newSpline[0];
		Vector3[] maxValue = parsedCoords[parsedCoords.Length - 1].data;
		int iter = 0;
		while(iter < MAXITERPERSAMPLE) {
			iter++;
			Vector3[] newCoords = PointDataAt(t2);
			float sqrmag = (prevCoord - newCoords[0]).sqrMagnitude;
			if(sqrmag > err2 + err) {
				t1 = t2;
				t2 = (t1-t0) * 0.5f + t0;
			} else if(sqrmag < err2 - err) {
				t0 = t2;
				t2 = (t1-t0) * 0.5f + t0;
			} else {
				newSpline.Add(newCoords[0] + (newCoords[1] - newCoords[0]).normalized);
				newSpline.Add(newCoords[0] + (newCoords[2] - newCoords[0]).normalized);
				prevCoord = newCoords[0];
				if((newCoords[0] - maxValue[0]).sqrMagnitude < err2 + err) {
					newSpline.Add(newCoords[0] + (newCoords[1] - newCoords[0]).normalized);
					newSpline.Add(maxValue[0]);
					break;
				} else {
					t0 = t2;
					t1 = maxParam;
					t2 = (t1-t0) * 0.5f + t0;
					iter = 0;
				}
			}
		}
		return new CubicSpline(newSpline.ToArray());
	}
	
	public Vector3[] bakedPoints(int sampleCount) {
		// Returns sampleCount plus one points, evenly spaced in parameter, or none for zero.
		if(sampleCount == 0) { return new Vector3[0]; }
		Vector3[] temp = new Vector3[sampleCount + 1];
		float len = (float)maxParam / sampleCount;
		for(int i = 0; i <= sampleCount; i++) {
			float at = i * len;
			temp[i] = PointAt(at);
		}
		return temp;
	}
	
	public Vector3[] resampledPoints(float sampleSpacing) {
		// Uses the same bisection search as resampledSpline but keeps only the points, closing
		// with the end node.
		float err = 0.05f * 0.05f;
		float err2 = sampleSpacing * sampleSpacing;
		
		List<Vector3> newSpline = new List<Vector3>();
		newSpline.Add(parsedCoords[0].coord);
		float t0 = 0;
		float t1 = maxParam;
		
		float t2 = (t1-t0) * 0.5f + t0;
		Vector3 prevCoord = newSpline[0];
		Vector3 maxValue = parsedCoords[parsedCoords.Length - 1].coord;
		int iter = 0;
		while(iter < MAXITERPERSAMPLE) {
			iter++;
			Vector3 newCoord = PointAt(t2);
			float sqrmag = (prevCoord - newCoord).sqrMagnitude;
			if(sqrmag > err2 + err) {
				t1 = t2;
				t2 = (t1-t0) * 0.5f + t0;
			} else if(sqrmag < err2 - err) {
				t0 = t2;
				t2 = (t1-t0) * 0.5f + t0;
			} else {
				newSpline.Add(newCoord);
				prevCoord = newCoord;
				if((newCoord - maxValue).sqrMagnitude < err2 + err) {
					newSpline.Add(maxValue);
					break;
				} else {
					t0 = t2;
					t1 = maxParam;
					t2 = (t1-t0) * 0.5f + t0;
					iter = 0;
				}
			}
		}
		return newSpline.ToArray();
	}
}
