using System;
using System.Collections.Generic;

namespace OffsetPath
{
	public class OffsetProfilo2D : Geometry2D
	{
		protected SegmentChain arcs;
		protected BoundingBox envelope;
		protected List<BoundingBox> pointEnvelopes;
		public OffsetProfilo2D()
		{
			this.arcs = new SegmentChain();
			this.envelope = new BoundingBox();
			this.pointEnvelopes = new List<BoundingBox>();
		}
		public OffsetProfilo2D(OffsetProfilo2D source)
		{
			this.arcs = new SegmentChain();
			this.envelope = new BoundingBox();
			this.pointEnvelopes = new List<BoundingBox>();
			this.MethodA(source);
		}
		public bool MethodA(BaseLineaArco element)
		{
			if (!this.ContainsPoint(element.GetFirstPoint()))
			{
				return false;
			}
			PointList intersections = new PointList();
			return !this.MethodA(element, intersections);
		}
		public bool MethodA(PolygonalShape shape)
		{
			return shape.ContainsProfileFully(this);
		}
		public void MethodA(SegmentChain elements)
		{
			this.GetListaLineaArco().MethodA(elements);
			this.RefreshEnvelopes();
			this.UnionEnvelopes();
		}
		public void MethodA(OffsetProfilo2D source)
		{
			this.ClearAll();
			this.GetListaLineaArco().MethodA((List<BaseLineaArco>)source.GetListaLineaArco());
			this.GetEnvelope().CopyFrom(source.GetEnvelope());
			for (int i = 0; i < source.GetEnvelopes().Count; i++)
			{
				this.GetEnvelopes().Add(new BoundingBox(source.GetEnvelopes()[i]));
			}
		}
		public bool MethodA(Linea line, PointList intersections)
		{
			double distance = line.Start.MethodC(this.GetEnvelope().MethodB());
			Linea ray = new Linea(line);
			// The line is stretched by its distance to the envelope plus width plus height, so the
			// resulting segment reaches across the whole profile from any start point.
			ray.Direction.MethodA(distance + this.GetEnvelope().Width() + this.GetEnvelope().Height());
			return this.MethodA((BaseLineaArco)ray, intersections);
		}
		public bool MethodA(BaseLineaArco element, List<PuntoDueD> intersections)
		{
			BoundingBox bounds = new BoundingBox();
			element.CopyTo(bounds);
			if (!this.GetEnvelope().Intersects(bounds))
			{
				return false;
			}
			// The per-segment envelopes must stay index-aligned with the segments; if the counts
			// differ, no intersection is reported rather than indexing out of range.
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return false;
			}
			PointList found = new PointList();
			bool result = false;
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				if (this.GetEnvelopes()[i].Intersects(bounds) && this.GetListaLineaArco()[i].MethodB(element, found))
				{
					result = true;
				}
			}
			// Found points are inserted at the front, so any points the caller already had stay
			// after them.
			intersections.InsertRange(0, found);
			return result;
		}
		public bool MethodA(OffsetProfilo2D other, List<PuntoDueD> intersections)
		{
			if (!this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				return false;
			}
			List<PuntoDueD> list = new List<PuntoDueD>();
			List<int> indices = new List<int>();
			List<int> otherIndices = new List<int>();
			this.GetListaLineaArco().MethodA(other.GetListaLineaArco(), list, indices, otherIndices, this.GetEnvelope(), other.GetEnvelope());
			bool result = list.Count > 0;
			intersections.InsertRange(0, list);
			return result;
		}
		/// <summary>
		/// Returns true when the point is within the tolerance of the boundary or lies inside. The
		/// first segment's start point is tried first; then every segment is tested by its full
		/// distance.
		/// </summary>
		public bool MethodA(PuntoDueD point, double tolerance)
		{
			BoundingBox bounds = new BoundingBox(this.GetEnvelope());
			bounds.Inflate(tolerance);
			if (bounds.ContainsPoint(point))
			{
				if (this.GetListaLineaArco().Count == 0)
				{
					return false;
				}
				if (this.GetListaLineaArco()[0].GetFirstPoint().MethodC(point) < tolerance)
				{
					return true;
				}
				if (this.ContainsPoint(point))
				{
					return true;
				}
				for (int i = 0; i < this.GetListaLineaArco().Count; i++)
				{
					if (this.GetListaLineaArco()[i].MethodC(point) < tolerance)
					{
						return true;
					}
				}
			}
			return false;
		}
		public void MethodA(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.MethodA(other, result, false, true, options);
		}
		public double MethodA(OffsetProfilo2D other, PuntoDueD nearest, PuntoDueD otherNearest)
		{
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
			int nearestIndex = 0;
			BoundingBox otherEnvelope = other.GetEnvelope();
			double minDistance = this.GetEnvelopes()[0].MethodA(otherEnvelope);
			for (int i = 1; i < this.GetEnvelopes().Count; i++)
			{
				double envelopeDistance = this.GetEnvelopes()[i].MethodA(otherEnvelope);
				if (envelopeDistance < minDistance)
				{
					minDistance = envelopeDistance;
					nearestIndex = i;
				}
			}
			int otherIndex = 0;
			minDistance = other.GetEnvelopes()[0].MethodA(this.GetEnvelopes()[nearestIndex]);
			for (int j = 1; j < other.GetEnvelopes().Count; j++)
			{
				double envelopeDistance = other.GetEnvelopes()[j].MethodA(this.GetEnvelopes()[nearestIndex]);
				if (envelopeDistance < minDistance)
				{
					minDistance = envelopeDistance;
					otherIndex = j;
				}
			}
			// The first estimate uses only the segment pair whose envelopes are nearest; the loop
			// below then refines it, skipping any segment whose envelope is already farther from
			// the other profile than the best distance so far.
			double distance = this.GetListaLineaArco()[nearestIndex].DistanceBetween(other.GetListaLineaArco()[otherIndex], nearest, otherNearest);
			// A zero distance means the profiles touch, so no sign is applied.
			if (distance == 0.0)
			{
				return 0.0;
			}
			PuntoDueD candidate = new PuntoDueD();
			PuntoDueD otherCandidate = new PuntoDueD();
			for (int k = 0; k < this.GetListaLineaArco().Count; k++)
			{
				if (this.GetEnvelopes()[k].MethodA(otherEnvelope) < distance)
				{
					for (int l = 0; l < other.GetListaLineaArco().Count; l++)
					{
						double candidateDistance = this.GetListaLineaArco()[k].DistanceBetween(other.GetListaLineaArco()[l], candidate, otherCandidate);
						if (candidateDistance < distance)
						{
							nearest.CopyFrom(candidate);
							otherNearest.CopyFrom(otherCandidate);
							if (candidateDistance == 0.0)
							{
								return 0.0;
							}
							distance = candidateDistance;
						}
					}
				}
			}
			// A negative result means one profile lies inside the other. The containing-box check
			// comes first so that the costlier point test only runs when nesting is possible.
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
		/// startInside. The points and elementIndices must be the same length and must be grouped
		/// by ascending segment index, because they are consumed in order.
		/// </summary>
		public void MethodA(PointList points, List<int> elementIndices, ChainList chains, bool startInside, bool keepInside)
		{
			if (elementIndices.Count != points.Count)
			{
				return;
			}
			ChainList pieces = new ChainList();
			if (this.arcs.Count < 1)
			{
				return;
			}
			// Points are reordered by their element index so each segment's split points can be
			// taken in one pass.
			points.SortByKeys(elementIndices);
			bool inside = startInside;
			if (inside == keepInside)
			{
				pieces.Add(new SegmentChain());
			}
			int pointIndex = 0;
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				PointList splitPoints = new PointList();
				while (pointIndex < elementIndices.Count && elementIndices[pointIndex] == i)
				{
					splitPoints.AddCopy(points[pointIndex]);
					pointIndex++;
				}
				if (splitPoints.Count <= 0)
				{
					if (inside == keepInside)
					{
						pieces[pieces.Count - 1].MethodA(this.GetListaLineaArco()[i]);
					}
				}
				else
				{
					SegmentChain parts = new SegmentChain();
					this.GetListaLineaArco()[i].Split(splitPoints, parts);
					// Every piece except the last ends at a split point, so each one toggles the
					// inside state. The last piece is handled after the loop, because the state
					// does not change again until the next segment's split points.
					while (parts.Count > 1)
					{
						if (inside == keepInside)
						{
							pieces[pieces.Count - 1].Add(parts.MethodA(0));
							inside = !keepInside;
						}
						else
						{
							pieces.Add(new SegmentChain());
							inside = keepInside;
							parts.RemoveAt(0);
						}
					}
					if (inside == keepInside)
					{
						pieces[pieces.Count - 1].Add(parts.MethodA(parts.Count - 1));
					}
					else
					{
						parts.RemoveAt(parts.Count - 1);
					}
				}
			}
			chains.AppendAndClear(pieces);
		}
		public void MethodA(OffsetProfilo2D other, List<PolygonalShape> result, bool thisInside, bool otherInside, Precision options)
		{
			if (this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				switch (options.Mode)
				{
				case Precision.EnumA.Level0:
				{
					ChainList classV = new ChainList();
					ChainList classV2 = new ChainList();
					// Level0 works directly on the exact geometry. The other modes move or snap a
					// copy and come back through Level0; the mode is restored afterwards so the
					// caller's options are left unchanged.
					OffsetProfilo2D.MethodA(this, thisInside, other, otherInside, classV, classV2);
					classV.AppendAndClear(classV2);
					if (classV.Count > 0)
					{
						classV.ReorderChains();
						List<OffsetProfilo2D> list = new List<OffsetProfilo2D>();
						for (int i = classV.Count - 1; i >= 0; i--)
						{
							// Chains that are open or have two or fewer elements cannot bound a
							// region; they are dropped and reported through options.
							if (classV[i].MethodA(true) && classV[i].Count > 2)
							{
								list.Add(new OffsetProfilo2D());
								list[list.Count - 1].MethodB(classV[i]);
							}
							else
							{
								options.MethodD();
							}
						}
						ContenitoreLivello contenitoreLivello = new ContenitoreLivello();
						// When both inside flags are set (the intersection case), each closed
						// chain becomes its own shape. In the other cases the chains are nested
						// into levels, and anything other than exactly one resulting shape is
						// reported through options.
						if (thisInside && otherInside)
						{
							for (int j = 0; j < list.Count; j++)
							{
								result.Add(new PolygonalShape(list[j]));
							}
						}
						else
						{
							PolygonalShape.MethodA1(contenitoreLivello, list);
							if (contenitoreLivello.Count != 1)
							{
								options.MethodD();
							}
						}
						for (int k = 0; k < contenitoreLivello.Count; k++)
						{
							result.Add(contenitoreLivello[k]);
						}
					}
					return;
				}
				case Precision.EnumA.Level1:
				{
					OffsetProfilo2D offsetProfilo2D = new OffsetProfilo2D(other);
					// Level1 nudges the other profile by a random offset so that coincident edges
					// or touching vertices no longer line up exactly.
					offsetProfilo2D.ApplyRandomOffset();
					options.Mode = Precision.EnumA.Level0;
					this.MethodA(offsetProfilo2D, result, thisInside, otherInside, options);
					options.Mode = Precision.EnumA.Level1;
					return;
				}
				case Precision.EnumA.Level2:
				{
					BoundingBox classAb = new BoundingBox();
					if (this.GetEnvelope().MethodA(other.GetEnvelope(), classAb))
					{
						options.MethodB();
						options.MethodB(classAb, false);
						options.Mode = Precision.EnumA.Level3;
						this.MethodA(other, result, thisInside, otherInside, options);
						options.Mode = Precision.EnumA.Level2;
					}
					return;
				}
				case Precision.EnumA.Level3:
				{
					OffsetProfilo2D offsetProfilo2D2 = new OffsetProfilo2D(this);
					OffsetProfilo2D offsetProfilo2D3 = new OffsetProfilo2D(other);
					offsetProfilo2D2.SetTolerance(options);
					offsetProfilo2D3.SetTolerance(options);
					// The shift direction follows the sign of the difference between the two
					// envelope end points, with a magnitude of options.MethodB() on each axis. The
					// X and Y factors differ, so the move is never along an exact diagonal; for
					// example, with MethodB() equal to 1 and both components positive, the shift
					// is (0.411923, 0.313131).
					PuntoIncrementale classAtPuntoIncrementale = new PuntoIncrementale(offsetProfilo2D2.GetEnvelope().GetEndPnt(), offsetProfilo2D3.GetEnvelope().GetEndPnt());
					double num = options.MethodB();
					if (classAtPuntoIncrementale.X > 0.0)
					{
						classAtPuntoIncrementale.X = num;
					}
					else
					{
						classAtPuntoIncrementale.X = -num;
					}
					if (classAtPuntoIncrementale.Y > 0.0)
					{
						classAtPuntoIncrementale.Y = num;
					}
					else
					{
						classAtPuntoIncrementale.Y = -num;
					}
					classAtPuntoIncrementale.X *= 0.411923;
					classAtPuntoIncrementale.Y *= 0.313131;
					offsetProfilo2D3.ApplyPointOffset(classAtPuntoIncrementale);
					options.Mode = Precision.EnumA.Level0;
					offsetProfilo2D2.MethodA(offsetProfilo2D3, result, thisInside, otherInside, options);
					for (int l = 0; l < result.Count; l++)
					{
						result[l].MethodA1(options);
					}
					options.Mode = Precision.EnumA.Level3;
					return;
				}
				case Precision.EnumA.Level4:
				{
					OffsetProfilo2D offsetProfilo2D4 = new OffsetProfilo2D(other);
					PuntoIncrementale classAtPuntoIncrementale2 = new PuntoIncrementale(this.GetEnvelope().GetEndPnt(), offsetProfilo2D4.GetEnvelope().GetEndPnt());
					double num2 = options.MethodB();
					if (classAtPuntoIncrementale2.X > 0.0)
					{
						classAtPuntoIncrementale2.X = num2;
					}
					else
					{
						classAtPuntoIncrementale2.X = -num2;
					}
					if (classAtPuntoIncrementale2.Y > 0.0)
					{
						classAtPuntoIncrementale2.Y = num2;
					}
					else
					{
						classAtPuntoIncrementale2.Y = -num2;
					}
					classAtPuntoIncrementale2.X *= 0.411923;
					classAtPuntoIncrementale2.Y *= 0.313131;
					offsetProfilo2D4.ApplyPointOffset(classAtPuntoIncrementale2);
					options.Mode = Precision.EnumA.Level0;
					this.MethodA(offsetProfilo2D4, result, thisInside, otherInside, options);
					for (int m = 0; m < result.Count; m++)
					{
						result[m].MethodA1(options);
					}
					options.Mode = Precision.EnumA.Level4;
					return;
				}
				default:
					return;
				}
			}
		}
		public static void MethodA(OffsetProfilo2D first, bool firstInside, OffsetProfilo2D second, bool secondInside, ChainList firstChains, ChainList secondChains)
		{
			PointList classAq = new PointList();
			List<int> list = new List<int>();
			List<int> list2 = new List<int>();
			first.GetListaLineaArco().MethodA(second.GetListaLineaArco(), classAq, list, list2, first.GetEnvelope(), second.GetEnvelope());
			PointList classAq2 = new PointList();
			// The second profile is split on its own copy of the points, because the first split
			// reorders them in place.
			classAq2.ReplaceWith(classAq);
			// Each profile is tested for whether its first start point lies inside the other. This
			// decides whether each profile starts inside, and it still finds nested profiles that
			// have no intersection points.
			bool flag = second.ContainsPoint(first.GetListaLineaArco()[0].GetFirstPoint());
			bool flag2 = first.ContainsPoint(second.GetListaLineaArco()[0].GetFirstPoint());
			// With no intersections and no containment, the profiles are disjoint and both chain
			// lists are left unchanged.
			if (classAq.Count != 0 || flag || flag2)
			{
				first.MethodA(classAq, list, firstChains, flag, firstInside);
				second.MethodA(classAq2, list2, secondChains, flag2, secondInside);
			}
		}
		/// <summary>
		/// Reverses the segment direction and rebuilds the per-segment envelopes. The overall
		/// envelope is left for the caller to update.
		/// </summary>
		protected void ResetArcs()
		{
			this.GetListaLineaArco().ReverseDirection();
			this.RefreshEnvelopes();
		}
		protected void RefreshEnvelopes()
		{
			this.GetEnvelopes().Clear();
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				BoundingBox classAb = new BoundingBox();
				this.GetListaLineaArco()[i].CopyTo(classAb);
				this.GetEnvelopes().Add(classAb);
			}
		}
		public SegmentChain GetListaLineaArco()
		{
			return this.arcs;
		}
		public double TotalLength()
		{
			double num = 0.0;
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				num += this.GetListaLineaArco()[i].GetLength();
			}
			return num;
		}
		public bool MethodB(BaseLineaArco element)
		{
			BoundingBox bounds = new BoundingBox();
			element.CopyTo(bounds);
			List<PuntoDueD> list = new List<PuntoDueD>();
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				if (this.GetEnvelopes()[i].Intersects(bounds) && this.GetListaLineaArco()[i].MethodB(element, list))
				{
					return true;
				}
			}
			return false;
		}
		public void MethodB(SegmentChain elements)
		{
			this.GetListaLineaArco().Clear();
			this.GetListaLineaArco().AggiungiElementiLineaArco(elements);
			this.RefreshEnvelopes();
			this.UnionEnvelopes();
		}
		/// <summary>
		/// Full containment requires that the other profile's box is inside this one, that its
		/// first point is inside, and that no boundaries cross.
		/// </summary>
		public bool MethodB(OffsetProfilo2D other)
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
			return !this.MethodC(other);
		}
		public void MethodB(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.MethodA(other, result, false, false, options);
		}
		/// <summary>
		/// The result is signed: negative when the element's start point is inside this profile.
		/// Returns 0 for an empty profile or when the element touches the boundary.
		/// </summary>
		public double MethodC(BaseLineaArco element)
		{
			if (this.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			PuntoDueD ptn1Line = new PuntoDueD();
			PuntoDueD ptn2Line = new PuntoDueD();
			double num = this.GetListaLineaArco()[0].DistanceBetween(element, ptn1Line, ptn2Line);
			for (int i = 1; i < this.GetListaLineaArco().Count; i++)
			{
				double num2 = this.GetListaLineaArco()[i].DistanceBetween(element, ptn1Line, ptn2Line);
				if (num2 == 0.0)
				{
					return 0.0;
				}
				if (num2 < num)
				{
					num = num2;
				}
			}
			if (this.ContainsPoint(element.GetFirstPoint()))
			{
				return -num;
			}
			return num;
		}
		public bool MethodC(OffsetProfilo2D other)
		{
			if (this.GetEnvelope().Intersects(other.GetEnvelope()))
			{
				List<PuntoDueD> list = new List<PuntoDueD>();
				for (int i = 0; i < this.GetListaLineaArco().Count; i++)
				{
					if (other.MethodA(this.GetListaLineaArco()[i], list))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The result is signed distance to the boundary: negative inside, and 0 for an empty
		/// profile.
		/// </summary>
		public override double MethodC(PuntoDueD point)
		{
			if (this.GetListaLineaArco().Count == 0)
			{
				return 0.0;
			}
			double num = this.GetListaLineaArco()[0].MethodC(point);
			for (int i = 1; i < this.GetListaLineaArco().Count; i++)
			{
				double num2 = this.GetListaLineaArco()[i].MethodC(point);
				if (num2 < num)
				{
					num = num2;
				}
			}
			if (this.ContainsPoint(point))
			{
				return -num;
			}
			return num;
		}
		public void MethodC(OffsetProfilo2D other, List<PolygonalShape> result, Precision options)
		{
			this.MethodA(other, result, true, true, options);
		}
		public bool ContainsProfile(OffsetProfilo2D other)
		{
			if (this.GetListaLineaArco().Count == 0 || other.GetListaLineaArco().Count == 0)
			{
				return false;
			}
			// Returns true if either profile's first point lies inside the other, or if their
			// boundaries cross.
			return other.ContainsPoint(this.GetListaLineaArco()[0].GetLastPoint()) || this.MethodC(other) || this.ContainsPoint(other.GetListaLineaArco()[0].GetLastPoint());
		}
		public bool ContainsPoint(PuntoDueD point)
		{
			if (!this.GetEnvelope().ContainsPoint(point))
			{
				return false;
			}
			PointList classAq = new PointList();
			// The ray length equals the envelope width, which from any point inside the envelope
			// is enough to reach past its right edge.
			Linea forseLineaClassA = new Linea(point, new PuntoIncrementale(this.GetEnvelope().Width(), 0.000001));
			if (!this.MethodA((BaseLineaArco)forseLineaClassA, classAq))
			{
				return false;
			}
			classAq.SortByDistanceTo(forseLineaClassA.Start);
			// The test ray runs from the point to the right with a tiny upward slope, so it rarely
			// passes exactly through a segment endpoint. The point counts as inside when the
			// nearest crossing coincides with the point itself (on the boundary) or when the
			// number of crossings is odd.
			return classAq[0].MethodB(point) || (classAq.Count & 1) > 0;
		}
		public void ClearAll()
		{
			this.GetEnvelope().Reset();
			this.GetListaLineaArco().Clear();
			this.GetEnvelopes().Clear();
		}
		public override void CopyTo(BoundingBox target)
		{
			target.CopyFrom(this.GetEnvelope());
		}
		~OffsetProfilo2D()
		{
		}
		public override void ProjectOnLine(Linea line, Interval range)
		{
			if (this.GetListaLineaArco().Count != 0)
			{
				this.GetListaLineaArco()[0].ProjectOnLine(line, range);
				for (int i = 1; i < this.GetListaLineaArco().Count; i++)
				{
					Interval classAj = new Interval();
					this.GetListaLineaArco()[i].ProjectOnLine(line, classAj);
					range.MethodB(classAj);
				}
			}
		}
		public override void ProjectOnPointOffset(PuntoIncrementale axis, Interval range)
		{
			if (this.GetListaLineaArco().Count != 0)
			{
				this.GetListaLineaArco()[0].ProjectOnPointOffset(axis, range);
				for (int i = 1; i < this.GetListaLineaArco().Count; i++)
				{
					Interval classAj = new Interval();
					this.GetListaLineaArco()[i].ProjectOnPointOffset(axis, classAj);
					range.MethodB(classAj);
				}
			}
		}
		public override void SetTolerance(Precision options)
		{
			for (int i = 0; i < this.arcs.Count; i++)
			{
				this.arcs[i].SetTolerance(options);
			}
			for (int j = 0; j < this.pointEnvelopes.Count; j++)
			{
				this.pointEnvelopes[j].SetTolerance(options);
			}
			this.GetEnvelope().SetTolerance(options);
		}
		/// <summary>
		/// The transform methods do nothing when the envelope list is out of step with the
		/// segments, so they never index past the end of either list.
		/// </summary>
		public override void Transform(double angle, PuntoDueD center)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].Transform(angle, center);
				this.GetListaLineaArco()[i].CopyTo(this.GetEnvelopes()[i]);
			}
			this.GetEnvelope().Transform(angle, center);
		}
		public override void ApplyPointOffset(PuntoIncrementale offset)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].ApplyPointOffset(offset);
				this.GetEnvelopes()[i].ApplyPointOffset(offset);
			}
			this.GetEnvelope().ApplyPointOffset(offset);
		}
		public override void ExpandAlongLine(Linea line)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].ExpandAlongLine(line);
			}
			this.ResetArcs();
			this.GetEnvelope().ExpandAlongLine(line);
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
			this.ResetArcs();
			this.GetEnvelope().ReflectAbout(point);
		}
		public override void GetStartPoint(double value, PuntoDueD point)
		{
			if (this.GetListaLineaArco().Count != this.GetEnvelopes().Count)
			{
				return;
			}
			for (int i = 0; i < this.GetListaLineaArco().Count; i++)
			{
				this.GetListaLineaArco()[i].GetStartPoint(value, point);
				this.GetListaLineaArco()[i].CopyTo(this.GetEnvelopes()[i]);
			}
			this.UnionEnvelopes();
		}
		public bool IsClosed()
		{
			return this.GetListaLineaArco().MethodA();
		}
		public bool IsClosedChecked()
		{
			return this.GetListaLineaArco().MethodA(false);
		}
		public List<BoundingBox> GetEnvelopes()
		{
			return this.pointEnvelopes;
		}
		public void ApplyRandomOffset()
		{
			PuntoDueD size = this.GetEnvelope().MaxCorner();
			// The offset scale is relative to the size of the profile, so the nudge stays small at
			// any scale. Each axis then gets a random sign.
			double scale = Math.Max(size.X, size.Y) * GeometryConstants.e;
			RandomRange random = new RandomRange(10.0 * scale, 100.0 * scale);
			PuntoIncrementale scalePoint = new PuntoIncrementale(random.MethodA(), random.MethodA());
			if (random.NextBool())
			{
				scalePoint.X = -scalePoint.X;
			}
			if (random.NextBool())
			{
				scalePoint.Y = -scalePoint.Y;
			}
			this.ApplyPointOffset(scalePoint);
		}
		/// <summary>
		/// An empty profile resets the overall envelope instead of keeping stale bounds.
		/// </summary>
		protected void UnionEnvelopes()
		{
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
