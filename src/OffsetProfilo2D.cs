/*
 * Models a closed 2D profile as an ordered chain of line and arc segments. Alongside the chain it
 * keeps one bounding box per segment and an overall envelope that unions those boxes. Queries
 * (point containment by ray-crossing parity, intersections, signed distances) reject by envelope
 * or per-segment box before exact segment tests. Union, Intersect and Subtract all go through
 * Combine. At Level0 it splits both profiles at their crossings (SplitAtCrossings, then
 * SplitAndKeep), merges the kept open chains and rebuilds closed profiles; the other modes move,
 * round or snap copies and recurse into Level0. Most methods assume the box list stays parallel to
 * the chain, so changes to the segments must be followed by RefreshEnvelopes and then
 * UnionEnvelopes.
 */
using System;
using System.Collections.Generic;

namespace OffsetPath
{
	public class OffsetProfilo2D : Geometry2D
	{
		/// <summary>
		/// Ordered boundary segments. Index i here matches index i in segmentEnvelopes.
		/// </summary>
		protected SegmentChain segments;
		/// <summary>
		/// Union of all per-segment boxes, used as the first cheap rejection test in almost every
		/// query.
		/// </summary>
		protected BoundingBox envelope;
		/// <summary>
		/// Box of each segment, parallel to segments. Many methods return early without doing
		/// anything when the two counts differ.
		/// </summary>
		protected List<BoundingBox> segmentEnvelopes;
		public OffsetProfilo2D()
		{
			this.segments = new SegmentChain();
			this.envelope = new BoundingBox();
			this.segmentEnvelopes = new List<BoundingBox>();
		}
		/// <summary>
		/// Builds fresh containers before CopyFrom, so this profile never shares its chain,
		/// envelope or box list objects with the source.
		/// </summary>
		public OffsetProfilo2D(OffsetProfilo2D source)
		{
			this.segments = new SegmentChain();
			this.envelope = new BoundingBox();
			this.segmentEnvelopes = new List<BoundingBox>();
			this.CopyFrom(source);
		}
		/// <summary>
		/// The curve counts as contained only if its first point is inside and it never crosses the
		/// boundary. The crossing points are collected only to satisfy FindIntersections and are
		/// then discarded.
		/// </summary>
		public bool ContainsCurve(BaseLineaArco element)
		{
			if (!this.ContainsPoint(element.GetFirstPoint()))
			{
				return false;
			}
			PointList crossings = new PointList();
			return !this.FindIntersections(element, crossings);
		}
		public bool OverlapsShape(PolygonalShape shape)
		{
			return shape.Overlaps(this);
		}
		/// <summary>
		/// The per-segment boxes must be rebuilt before UnionEnvelopes, because the union reads
		/// them.
		/// </summary>
		public void Merge(SegmentChain elements)
		{
			this.GetListaLineaArco().TryMerge(elements);
			this.RefreshEnvelopes();
			this.UnionEnvelopes();
		}
		public void CopyFrom(OffsetProfilo2D source)
		{
			// Clearing first matters because the loop below appends boxes; without it, the box
			// list would keep stale entries and stop matching the segment count.
			this.ClearAll();
			this.GetListaLineaArco().CopyFrom(source.GetListaLineaArco());
			this.GetEnvelope().CopyFrom(source.GetEnvelope());
			for (int i = 0; i < source.GetEnvelopes().Count; i++)
			{
				this.GetEnvelopes().Add(new BoundingBox(source.GetEnvelopes()[i]));
			}
		}
		public bool FindRayIntersections(Linea line, PointList intersections)
		{
			// For example, a start 10 units from the centre with an envelope 4 wide and 3 high
			// gives a ray 17 long.
			double distance = line.Start.DistanceTo(this.GetEnvelope().GetCenter());
			Linea ray = new Linea(line);
			// The line is stretched to its start's distance from the envelope centre plus width plus
			// height, so the resulting segment reaches across the whole profile from any start point.
			ray.Direction.SetLength(distance + this.GetEnvelope().Width() + this.GetEnvelope().Height());
			return this.FindIntersections(ray, intersections);
		}
		public bool FindIntersections(BaseLineaArco element, List<PuntoDueD> intersections)
		{
			BoundingBox bounds = new BoundingBox();
			element.GetBounds(bounds);
			// A single box test against the whole envelope skips the per-segment loop for curves
			// that are far away.
			if (!this.GetEnvelope().Intersects(bounds))
			{
				return false;
			}
			// A box list out of step with the chain makes the per-segment indexing unreliable, so
			// the method reports no intersection.
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return false;
			}
			PointList found = new PointList();
			bool result = false;
			// The loop does not stop at the first hit, so crossings from every segment whose box
			// meets the curve's box are gathered.
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				if (this.GetEnvelopes()[i].Intersects(bounds) && this.GetListaLineaArco()[i].FindIntersections(element, found))
				{
					result = true;
				}
			}
			// New crossings go in front of anything the caller's list already held.
			intersections.InsertRange(0, found);
			return result;
		}
		public bool FindProfileIntersections(OffsetProfilo2D other, List<PuntoDueD> intersections)
		{
			if (!this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				return false;
			}
			List<PuntoDueD> found = new List<PuntoDueD>();
			List<int> indices = new List<int>();
			List<int> otherIndices = new List<int>();
			// The per-segment indices are filled but not used here; only the crossing points and
			// their count matter.
			this.GetListaLineaArco().FindIntersections(other.GetListaLineaArco(), found, indices, otherIndices, this.GetEnvelope(), other.GetEnvelope());
			bool result = found.Count > 0;
			intersections.InsertRange(0, found);
			return result;
		}
		/// <summary>
		/// Returns true when the point is within the tolerance of the boundary or lies inside. The
		/// first segment's start point is tried first, then the inside test, then every segment is
		/// tested by its full distance.
		/// </summary>
		public bool IsInsideOrNear(PuntoDueD point, double tolerance)
		{
			// Inflating a copy leaves the stored envelope untouched while widening the quick
			// rejection by the tolerance.
			BoundingBox bounds = new BoundingBox(this.GetEnvelope());
			bounds.Inflate(tolerance);
			if (bounds.ContainsPoint(point))
			{
				if (this.GetListaLineaArco().Count == 0)
				{
					return false;
				}
				if (this.GetListaLineaArco()[0].GetFirstPoint().DistanceTo(point) < tolerance)
				{
					return true;
				}
				if (this.ContainsPoint(point))
				{
					return true;
				}
				for (int i = 0; i < this.GetListaLineaArco().Count; i++)
				{
					if (this.GetListaLineaArco()[i].DistanceTo(point) < tolerance)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Keeps the parts of this boundary outside other and the parts of other's boundary inside
		/// this.
		/// </summary>
		public void Subtract(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.Combine(other, result, false, true, options);
		}
		public double SignedDistanceToProfile(OffsetProfilo2D other, PuntoDueD nearest, PuntoDueD otherNearest)
		{
			// An empty profile on either side, or a box list that does not match its chain, yields
			// 0 rather than a distance.
			if (this.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			if (other.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			if (other.GetEnvelopes().Count != other.GetListaLineaArco().Count)
			{
				return 0.0;
			}
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return 0.0;
			}
			// First pass: pick this segment whose box is nearest other's envelope.
			int nearestIndex = 0;
			BoundingBox otherEnvelope = other.GetEnvelope();
			double minDistance = this.GetEnvelopes()[0].DistanceTo(otherEnvelope);
			for (int i = 1; i < this.GetEnvelopes().Count; i++)
			{
				double envelopeDistance = this.GetEnvelopes()[i].DistanceTo(otherEnvelope);
				if (envelopeDistance < minDistance)
				{
					minDistance = envelopeDistance;
					nearestIndex = i;
				}
			}
			// Then pick other's segment whose box is nearest that chosen box. The exact distance
			// of this pair is the starting upper bound.
			int otherIndex = 0;
			minDistance = other.GetEnvelopes()[0].DistanceTo(this.GetEnvelopes()[nearestIndex]);
			for (int j = 1; j < other.GetEnvelopes().Count; j++)
			{
				double envelopeDistance = other.GetEnvelopes()[j].DistanceTo(this.GetEnvelopes()[nearestIndex]);
				if (envelopeDistance < minDistance)
				{
					minDistance = envelopeDistance;
					otherIndex = j;
				}
			}
			double distance = this.GetListaLineaArco()[nearestIndex].DistanceBetween(other.GetListaLineaArco()[otherIndex], nearest, otherNearest);
			// A zero distance means the chosen pair touches or crosses; nearest and otherNearest
			// already hold the contact points.
			if (distance == 0.0)
			{
				return 0.0;
			}
			PuntoDueD candidate = new PuntoDueD();
			PuntoDueD otherCandidate = new PuntoDueD();
			// Full search: only segments whose box is closer to other's envelope than the current
			// best can improve it, and each is tested against every segment of other.
			for (int k = 0; k < this.GetListaLineaArco().Count; k++)
			{
				if (this.GetEnvelopes()[k].DistanceTo(otherEnvelope) < distance)
				{
					for (int l = 0; l < other.GetListaLineaArco().Count; l++)
					{
						double candidateDistance = this.GetListaLineaArco()[k].DistanceBetween(other.GetListaLineaArco()[l], candidate, otherCandidate);
						if (candidateDistance < distance)
						{
							nearest.CopyFrom(candidate);
							otherNearest.CopyFrom(otherCandidate);
							// A zero distance means the boundaries meet, so the sign test is
							// skipped.
							if (candidateDistance == 0.0)
							{
								return 0.0;
							}
							distance = candidateDistance;
						}
					}
				}
			}
			// The result is negative when one envelope contains the other and the other profile's
			// nearest point lies inside the containing profile.
			if (this.GetEnvelope().ContainsBox(other.GetEnvelope()) && this.ContainsPoint(otherNearest))
			{
				return distance * -1.0;
			}
			if (other.GetEnvelope().ContainsBox(this.GetEnvelope()) && other.ContainsPoint(nearest))
			{
				distance *= -1.0;
			}
			return distance;
		}
		/// <summary>
		/// Splits this profile at the given points into open chains and keeps the pieces whose
		/// inside state matches keepInside. The state flips at each split point, starting from
		/// startInside. The points and elementIndices must be the same length, or nothing is done;
		/// both are sorted together in place by segment index and then consumed in order.
		/// </summary>
		public void SplitAndKeep(PointList points, List<int> elementIndices, ChainList chains, bool startInside, bool keepInside)
		{
			if (elementIndices.Count != points.Count)
			{
				return;
			}
			ChainList pieces = new ChainList();
			// An empty chain produces no pieces. The check comes after the length check, so a
			// mismatch also returns before anything is sorted.
			if (this.segments.Count < 1)
			{
				return;
			}
			points.SortByKeys(elementIndices);
			bool inside = startInside;
			// A first piece is opened only when the walk starts in the kept state.
			if (inside == keepInside)
			{
				pieces.Add(new SegmentChain());
			}
			int pointIndex = 0;
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				PointList splitPoints = new PointList();
				// Because of the sort, the points on segment i are consecutive, and pointIndex
				// only moves forward.
				while (pointIndex < elementIndices.Count && elementIndices[pointIndex] == i)
				{
					splitPoints.AddCopy(points[pointIndex]);
					pointIndex++;
				}
				if (splitPoints.Count <= 0)
				{
					if (inside == keepInside)
					{
						// A segment with no split point keeps the current state and is copied
						// whole into the open piece.
						pieces[pieces.Count - 1].AddCopy(this.GetListaLineaArco()[i]);
					}
				}
				else
				{
					SegmentChain parts = new SegmentChain();
					this.GetListaLineaArco()[i].Split(splitPoints, parts);
					// Every part except the last ends at a split point, so the state flips after
					// each one. For example, with two points on a segment and a kept start, there
					// are three parts: the first is kept, the second is dropped and a new chain is
					// opened, and the third goes into that new chain.
					while (parts.Count > 1)
					{
						if (inside == keepInside)
						{
							pieces[pieces.Count - 1].Add(parts.TakeAt(0));
							inside = !keepInside;
						}
						else
						{
							pieces.Add(new SegmentChain());
							inside = keepInside;
							parts.RemoveAt(0);
						}
					}
					// The last part flips nothing and carries the state into the next segment.
					if (inside == keepInside)
					{
						pieces[pieces.Count - 1].Add(parts.TakeAt(parts.Count - 1));
					}
					else
					{
						parts.RemoveAt(parts.Count - 1);
					}
				}
			}
			// Pieces are moved into the caller's list, which keeps any chains it already had.
			chains.AppendAndClear(pieces);
		}
		public void Combine(OffsetProfilo2D other, List<PolygonalShape> result, bool thisInside, bool otherInside, Precision options)
		{
			// When the envelopes do not meet, no mode adds anything to result.
			if (this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				switch (options.Mode)
				{
				case Precision.Strategy.Level0:
				{
					ChainList thisChains = new ChainList();
					ChainList otherChains = new ChainList();
					// Level0 works directly on the exact geometry. The other modes move or snap a
					// copy and come back through Level0; each restores the mode afterwards, but Level2
					// leaves the tolerance it set in options.
					OffsetProfilo2D.SplitAtCrossings(this, thisInside, other, otherInside, thisChains, otherChains);
					// Pieces from both profiles go into one list so that MergeOpenChains can join
					// ends that came from different profiles.
					thisChains.AppendAndClear(otherChains);
					if (thisChains.Count > 0)
					{
						thisChains.MergeOpenChains();
						List<OffsetProfilo2D> profiles = new List<OffsetProfilo2D>();
						for (int i = thisChains.Count - 1; i >= 0; i--)
						{
							// Only closed chains with more than two segments become profiles. Each
							// rejected chain bumps the counter kept in options.
							if (thisChains[i].IsClosed(true) && thisChains[i].Count > 2)
							{
								profiles.Add(new OffsetProfilo2D());
								profiles[profiles.Count - 1].SetListaLineaArco(thisChains[i]);
							}
							else
							{
								options.IncrementCounter();
							}
						}
						ContenitoreLivello shapes = new ContenitoreLivello();
						// For an intersection, each closed profile becomes its own shape.
						// Otherwise they are grouped by GroupIntoShapes, and any count other than
						// one bumps the counter.
						if (thisInside && otherInside)
						{
							for (int j = 0; j < profiles.Count; j++)
							{
								result.Add(new PolygonalShape(profiles[j]));
							}
						}
						else
						{
							PolygonalShape.GroupIntoShapes(shapes, profiles);
							if (shapes.Count != 1)
							{
								options.IncrementCounter();
							}
						}
						// In the intersection branch, shapes stays empty, so this loop adds
						// nothing.
						for (int k = 0; k < shapes.Count; k++)
						{
							result.Add(shapes[k]);
						}
					}
					return;
				}
				case Precision.Strategy.Level1:
				{
					// Only a copy of other is moved, so the caller's profile stays unchanged.
					OffsetProfilo2D nudgedOther = new OffsetProfilo2D(other);
					nudgedOther.ApplyRandomOffset();
					options.Mode = Precision.Strategy.Level0;
					this.Combine(nudgedOther, result, thisInside, otherInside, options);
					options.Mode = Precision.Strategy.Level1;
					return;
				}
				case Precision.Strategy.Level2:
				{
					BoundingBox commonBox = new BoundingBox();
					// With no common box, this mode adds nothing and leaves both the mode and the
					// tolerance as they were.
					if (this.GetEnvelope().GetIntersection(other.GetEnvelope(), commonBox))
					{
						options.SetToleranceFromBox(commonBox, false);
						options.Mode = Precision.Strategy.Level3;
						this.Combine(other, result, thisInside, otherInside, options);
						options.Mode = Precision.Strategy.Level2;
					}
					return;
				}
				case Precision.Strategy.Level3:
				{
					OffsetProfilo2D thisCopy = new OffsetProfilo2D(this);
					OffsetProfilo2D otherCopy = new OffsetProfilo2D(other);
					// Both copies are rounded to the tolerance grid before the shift, so the
					// inputs are aligned before splitting.
					thisCopy.RoundToTolerance(options);
					otherCopy.RoundToTolerance(options);
					// The shift direction follows the sign of the difference between the two
					// envelope end points, with a magnitude of options.GetTolerance() on each axis.
					// The X and Y factors differ, so the move is never along an exact diagonal; for
					// example, with GetTolerance() equal to 1 and both components positive, the
					// shift is (0.411923, 0.313131).
					PuntoIncrementale shift = new PuntoIncrementale(thisCopy.GetEnvelope().GetEndPnt(), otherCopy.GetEnvelope().GetEndPnt());
					double step = options.GetTolerance();
					if (shift.X > 0.0)
					{
						shift.X = step;
					}
					else
					{
						shift.X = -step;
					}
					if (shift.Y > 0.0)
					{
						shift.Y = step;
					}
					else
					{
						shift.Y = -step;
					}
					shift.X *= 0.411923;
					shift.Y *= 0.313131;
					otherCopy.Translate(shift);
					options.Mode = Precision.Strategy.Level0;
					thisCopy.Combine(otherCopy, result, thisInside, otherInside, options);
					// Snapping runs over every shape in result, including any shapes the caller
					// added before this call.
					for (int l = 0; l < result.Count; l++)
					{
						result[l].SnapToGrid(options);
					}
					options.Mode = Precision.Strategy.Level3;
					return;
				}
				case Precision.Strategy.Level4:
				{
					// Same shift as Level3, but without rounding, and the shift is computed from
					// this profile's unrounded envelope.
					OffsetProfilo2D shiftedOther = new OffsetProfilo2D(other);
					PuntoIncrementale otherShift = new PuntoIncrementale(this.GetEnvelope().GetEndPnt(), shiftedOther.GetEnvelope().GetEndPnt());
					double otherStep = options.GetTolerance();
					if (otherShift.X > 0.0)
					{
						otherShift.X = otherStep;
					}
					else
					{
						otherShift.X = -otherStep;
					}
					if (otherShift.Y > 0.0)
					{
						otherShift.Y = otherStep;
					}
					else
					{
						otherShift.Y = -otherStep;
					}
					otherShift.X *= 0.411923;
					otherShift.Y *= 0.313131;
					shiftedOther.Translate(otherShift);
					options.Mode = Precision.Strategy.Level0;
					this.Combine(shiftedOther, result, thisInside, otherInside, options);
					for (int m = 0; m < result.Count; m++)
					{
						result[m].SnapToGrid(options);
					}
					options.Mode = Precision.Strategy.Level4;
					return;
				}
				default:
					return;
				}
			}
		}
		public static void SplitAtCrossings(OffsetProfilo2D first, bool firstInside, OffsetProfilo2D second, bool secondInside, ChainList firstChains, ChainList secondChains)
		{
			PointList crossings = new PointList();
			List<int> firstIndices = new List<int>();
			List<int> secondIndices = new List<int>();
			// Each crossing comes with the index of the segment it lies on in each chain, which
			// SplitAndKeep uses to cut each profile.
			first.GetListaLineaArco().FindIntersections(second.GetListaLineaArco(), crossings, firstIndices, secondIndices, first.GetEnvelope(), second.GetEnvelope());
			PointList secondCrossings = new PointList();
			// A separate list is needed because each SplitAndKeep sorts its points in place by a
			// different set of segment indices.
			secondCrossings.ReplaceWith(crossings);
			// Both chains must be non-empty. The start states come from testing each profile's
			// first point against the other profile.
			bool firstStartsInside = second.ContainsPoint(first.GetListaLineaArco()[0].GetFirstPoint());
			bool secondStartsInside = first.ContainsPoint(second.GetListaLineaArco()[0].GetFirstPoint());
			// With no crossings and neither start point inside the other profile, no chain is
			// produced, even when the envelopes overlap.
			if (crossings.Count != 0 || firstStartsInside || secondStartsInside)
			{
				first.SplitAndKeep(crossings, firstIndices, firstChains, firstStartsInside, firstInside);
				second.SplitAndKeep(secondCrossings, secondIndices, secondChains, secondStartsInside, secondInside);
			}
		}
		/// <summary>
		/// Only the per-segment boxes are rebuilt. The envelope covers the same set of segments and
		/// is left as it is.
		/// </summary>
		protected void Reverse()
		{
			this.GetListaLineaArco().ReverseDirection();
			this.RefreshEnvelopes();
		}
		/// <summary>
		/// Rebuilds the box list from scratch, one box per segment in chain order; the overall
		/// envelope is not touched.
		/// </summary>
		protected void RefreshEnvelopes()
		{
			this.GetEnvelopes().Clear();
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				BoundingBox bounds = new BoundingBox();
				this.GetListaLineaArco()[i].GetBounds(bounds);
				this.GetEnvelopes().Add(bounds);
			}
		}
		public SegmentChain GetListaLineaArco()
		{
			return this.segments;
		}
		public double TotalLength()
		{
			double total = 0.0;
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				total += this.GetListaLineaArco()[i].GetLength();
			}
			return total;
		}
		/// <summary>
		/// Unlike FindIntersections, this has no envelope or count check first, and it stops at the
		/// first segment that crosses.
		/// </summary>
		public bool IntersectsCurve(BaseLineaArco element)
		{
			BoundingBox bounds = new BoundingBox();
			element.GetBounds(bounds);
			List<PuntoDueD> crossings = new List<PuntoDueD>();
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				if (this.GetEnvelopes()[i].Intersects(bounds) && this.GetListaLineaArco()[i].FindIntersections(element, crossings))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Replaces the segments with those of elements, then rebuilds the boxes and the envelope.
		/// </summary>
		public void SetListaLineaArco(SegmentChain elements)
		{
			this.GetListaLineaArco().Clear();
			this.GetListaLineaArco().AggiungiElementiLineaArco(elements);
			this.RefreshEnvelopes();
			this.UnionEnvelopes();
		}
		/// <summary>
		/// The tests run cheapest first: an empty profile, envelope containment, the first point
		/// being inside, and finally no boundary crossing.
		/// </summary>
		public bool ContainsProfile(OffsetProfilo2D other)
		{
			if (other.GetListaLineaArco().Count == 0)
			{
				return false;
			}
			if (!this.GetEnvelope().ContainsBox(other.GetEnvelope()))
			{
				return false;
			}
			if (!this.ContainsPoint(other.GetListaLineaArco()[0].GetFirstPoint()))
			{
				return false;
			}
			return !this.IntersectsProfile(other);
		}
		public void Union(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.Combine(other, result, false, false, options);
		}
		/// <summary>
		/// The distance is made negative when the curve's first point lies inside the profile; an
		/// empty profile gives 0.
		/// </summary>
		public double SignedDistanceToCurve(BaseLineaArco element)
		{
			if (this.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			PuntoDueD nearest = new PuntoDueD();
			PuntoDueD curveNearest = new PuntoDueD();
			double minDistance = this.GetListaLineaArco()[0].DistanceBetween(element, nearest, curveNearest);
			for (int i = 1; i < this.GetListaLineaArco().Count; i++)
			{
				double distance = this.GetListaLineaArco()[i].DistanceBetween(element, nearest, curveNearest);
				if (distance == 0.0)
				{
					return 0.0;
				}
				if (distance < minDistance)
				{
					minDistance = distance;
				}
			}
			if (this.ContainsPoint(element.GetFirstPoint()))
			{
				return -minDistance;
			}
			return minDistance;
		}
		public bool IntersectsProfile(OffsetProfilo2D other)
		{
			if (this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				List<PuntoDueD> crossings = new List<PuntoDueD>();
				for (int i = 0; i < this.GetListaLineaArco().Count; i++)
				{
					if (other.FindIntersections(this.GetListaLineaArco()[i], crossings))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Unsigned minimum over all segments, made negative when the point is inside. An empty
		/// profile gives 0.
		/// </summary>
		public override double DistanceTo(PuntoDueD point)
		{
			if (this.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			double minDistance = this.GetListaLineaArco()[0].DistanceTo(point);
			for (int i = 1; i < this.GetListaLineaArco().Count; i++)
			{
				double distance = this.GetListaLineaArco()[i].DistanceTo(point);
				if (distance < minDistance)
				{
					minDistance = distance;
				}
			}
			if (this.ContainsPoint(point))
			{
				return -minDistance;
			}
			return minDistance;
		}
		public void Intersect(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.Combine(other, result, true, true, options);
		}
		public bool OverlapsProfile(OffsetProfilo2D other)
		{
			// An empty profile never overlaps anything.
			if (this.GetListaLineaArco().Count == 0 || other.GetListaLineaArco().Count == 0)
			{
				return false;
			}
			// Returns true if the last point of either profile's first segment lies inside the
			// other, or if their boundaries cross.
			return other.ContainsPoint(this.GetListaLineaArco()[0].GetLastPoint()) || this.IntersectsProfile(other) || this.ContainsPoint(other.GetListaLineaArco()[0].GetLastPoint());
		}
		public bool ContainsPoint(PuntoDueD point)
		{
			if (!this.GetEnvelope().ContainsPoint(point))
			{
				return false;
			}
			PointList crossings = new PointList();
			// The ray is twice the envelope width long, so from any point inside the envelope it
			// reaches past the right edge. Its rise is a share of its length, so a joint level
			// with the point is passed by more than the tolerance of large coordinates.
			Linea ray = new Linea(point, new PuntoIncrementale(2.0 * this.GetEnvelope().Width(), 0.000246 * this.GetEnvelope().Width()));
			// If the ray crosses no segment, the point is outside.
			if (!this.FindIntersections(ray, crossings))
			{
				return false;
			}
			// The crossing nearest the point comes first. If it coincides with the point, the
			// point is on the boundary and counts as inside; otherwise an odd count means inside.
			// For example, 3 crossings means inside and 2 means outside.
			crossings.SortByDistanceTo(ray.Start);
			return crossings[0].AlmostEquals(point) || (crossings.Count & 1) > 0;
		}
		/// <summary>
		/// Empties the envelope, chain and box list together, so they stay consistent.
		/// </summary>
		public void ClearAll()
		{
			this.GetEnvelope().Reset();
			this.GetListaLineaArco().Clear();
			this.GetEnvelopes().Clear();
		}
		public override void GetBounds(BoundingBox target)
		{
			target.CopyFrom(this.GetEnvelope());
		}
		~OffsetProfilo2D()
		{
		}
		/// <summary>
		/// The range comes from segment 0 and is widened by each further segment. An empty profile
		/// leaves range unchanged.
		/// </summary>
		public override void ProjectOnLine(Linea line, Interval range)
		{
			if (this.GetListaLineaArco().Count != 0)
			{
				this.GetListaLineaArco()[0].ProjectOnLine(line, range);
				for (int i = 1; i < this.GetListaLineaArco().Count; i++)
				{
					Interval segmentRange = new Interval();
					this.GetListaLineaArco()[i].ProjectOnLine(line, segmentRange);
					range.ExpandTo(segmentRange);
				}
			}
		}
		public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
		{
			if (this.GetListaLineaArco().Count != 0)
			{
				this.GetListaLineaArco()[0].ProjectOnAxis(axis, range);
				for (int i = 1; i < this.GetListaLineaArco().Count; i++)
				{
					Interval segmentRange = new Interval();
					this.GetListaLineaArco()[i].ProjectOnAxis(axis, segmentRange);
					range.ExpandTo(segmentRange);
				}
			}
		}
		/// <summary>
		/// Segments, boxes and envelope are each rounded on their own; the boxes are not recomputed
		/// from the rounded segments.
		/// </summary>
		public override void RoundToTolerance(Precision precision)
		{
			for (int i = 0; i < this.segments.Count; i++)
			{
				this.segments[i].RoundToTolerance(precision);
			}
			for (int j = 0; j < this.segmentEnvelopes.Count; j++)
			{
				this.segmentEnvelopes[j].RoundToTolerance(precision);
			}
			this.GetEnvelope().RoundToTolerance(precision);
		}
		/// <summary>
		/// Each segment box is recomputed from its scaled segment, while the envelope is scaled
		/// directly.
		/// </summary>
		public override void Scale(double factor, PuntoDueD center)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].Scale(factor, center);
				this.GetListaLineaArco()[i].GetBounds(this.GetEnvelopes()[i]);
			}
			this.GetEnvelope().Scale(factor, center);
		}
		/// <summary>
		/// The boxes and the envelope move by the same offset as the segments, so nothing needs
		/// recomputing.
		/// </summary>
		public override void Translate(PuntoIncrementale offset)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].Translate(offset);
				this.GetEnvelopes()[i].Translate(offset);
			}
			this.GetEnvelope().Translate(offset);
		}
		public override void Mirror(Linea line)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].Mirror(line);
			}
			// Reverse rebuilds the per-segment boxes from the mirrored segments, and
			// UnionEnvelopes then rebuilds the envelope from them.
			this.Reverse();
			this.UnionEnvelopes();
		}
		public override void ReflectAbout(PuntoDueD point)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].ReflectAbout(point);
			}
			// Reverse rebuilds the per-segment boxes, and the envelope is reflected directly
			// rather than rebuilt.
			this.Reverse();
			this.GetEnvelope().ReflectAbout(point);
		}
		public override void RotateClockwise(double angle, PuntoDueD center)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].RotateClockwise(angle, center);
				// A rotated box is not the box of the rotated segment, so each box is recomputed
				// and the envelope rebuilt from them.
				this.GetListaLineaArco()[i].GetBounds(this.GetEnvelopes()[i]);
			}
			this.UnionEnvelopes();
		}
		public bool HasSelfIntersection()
		{
			return this.GetListaLineaArco().HasSelfIntersection();
		}
		public bool IsClosedChecked()
		{
			return this.GetListaLineaArco().IsClosed(false);
		}
		public List<BoundingBox> GetEnvelopes()
		{
			return this.segmentEnvelopes;
		}
		public void ApplyRandomOffset()
		{
			PuntoDueD size = this.GetEnvelope().MaxCorner();
			// The offset scale is relative to the envelope's coordinates of largest magnitude
			// (MaxCorner), so the nudge stays small at any scale. Each axis then gets a random sign.
			double scale = Math.Max(size.X, size.Y) * GeometryConstants.RelativeTolerance;
			// For example, a MaxCorner of (200, 500) gives a scale of 500 times RelativeTolerance,
			// and each axis draws from a range of 10 to 100 times that scale.
			RandomRange random = new RandomRange(10.0 * scale, 100.0 * scale);
			PuntoIncrementale offset = new PuntoIncrementale(random.NextDouble(), random.NextDouble());
			if (random.NextBool())
			{
				offset.X = -offset.X;
			}
			if (random.NextBool())
			{
				offset.Y = -offset.Y;
			}
			// Translate does nothing if the box list does not match the chain, and in that case no
			// offset is applied.
			this.Translate(offset);
		}
		protected void UnionEnvelopes()
		{
			// With no segment boxes, the envelope is reset rather than left holding stale bounds.
			if (this.GetEnvelopes().Count == 0)
			{
				this.GetEnvelope().Reset();
				return;
			}
			this.GetEnvelope().CopyFrom(this.GetEnvelopes()[0]);
			for (int i = 1; i < this.GetEnvelopes().Count; i++)
			{
				this.GetEnvelope().ExpandTo(this.GetEnvelopes()[i]);
			}
		}
		public BoundingBox GetEnvelope()
		{
			return this.envelope;
		}
	}
}
