/*
 * Represents a flat region as one outer profile plus a list of hole profiles. Queries for
 * containment, distance and intersection run against the outline first and then against each hole,
 * and transforms apply the same change to all of them. Union, intersection and difference all go
 * through CombineShape. It calls SplitAtCrossings to cut both shapes into kept open chains, joins
 * the chains into closed loops, groups the loops into new shapes with GroupIntoShapes and appends
 * them to the caller's result list. A Precision object travels along that path: its Mode picks a
 * direct or a retried strategy, and IncrementCounter records odd crossing counts, unclosed chains
 * and unexpected union results. The outline must be set by a constructor or SetExternPolygon
 * before any method that reads it.
 */
using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// AddHole and SetHole store a hole without checking where it lies, so AreHolesValid is the
    /// test that the holes sit inside the outline and do not overlap each other.
    /// </summary>
    public class PolygonalShape
    {
        /// <summary>
        /// ExternProfile stays null here, so SetExternPolygon must be called before any
        /// outline-based method, as GroupIntoShapes does right after each new PolygonalShape().
        /// </summary>
        public PolygonalShape()
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();
        }

        /// <summary>
        /// Builds a new hole list and new OffsetProfilo2D objects from the source's outline and
        /// from each of its holes. CombineShape relies on this: it moves or snaps copies made this
        /// way without changing the shapes it was given.
        /// </summary>
        public PolygonalShape(PolygonalShape source)
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();

            this.ExternProfile = new OffsetProfilo2D(source.GetExternPolygon());

            for (int i = 0; i < source.GetHoleCount(); i++)
            {
                this.PolygonHoles.Add(new OffsetProfilo2D(source.GetHolesProfileAt(i)));
            }
        }

        /// <summary>
        /// The result has no holes. The outline is built from the given profile by the
        /// OffsetProfilo2D copy constructor.
        /// </summary>
        public PolygonalShape(OffsetProfilo2D outline)
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();
            this.ExternProfile = new OffsetProfilo2D(outline);
        }

        public OffsetProfilo2D GetExternPolygon()
        {
            return this.ExternProfile;
        }

        /// <summary>
        /// The same axis is applied to the outline and to every hole, so the holes keep their place
        /// relative to the outline after the reflection.
        /// </summary>
        public void Mirror(Linea axis)
        {
            this.ExternProfile.Mirror(axis);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].Mirror(axis);
            }
        }

        /// <summary>
        /// CopyFrom first replaces whatever the caller's box held with the outline envelope. Each
        /// hole envelope then only widens it, so a hole that pokes outside the outline still widens
        /// the box.
        /// </summary>
        public void GetBounds(BoundingBox bounds)
        {
            bounds.CopyFrom(ExternProfile.GetEnvelope());

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                bounds.ExpandTo(this.PolygonHoles[i].GetEnvelope());
            }
        }

        /// <summary>
        /// A curve belongs to the shape only if the outline accepts it and no hole either meets it
        /// or contains its first point (GetFirstPoint()).
        /// </summary>
        public bool ContainsCurve(BaseLineaArco curve)
        {
            // A curve that the outline rejects can be refused at once, without testing any hole.
            if (!this.ExternProfile.ContainsCurve(curve))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                // If a curve does not meet a hole's boundary, it lies either wholly inside or
                // wholly outside that hole, so testing one point, its first, decides the rest.
                if (this.PolygonHoles[i].IntersectsCurve(curve) || this.PolygonHoles[i].ContainsPoint(curve.GetFirstPoint()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rounds the outline and every hole with the same settings. CombineShape's Level3 calls
        /// this on copies before the boolean operation and on every result shape after it.
        /// </summary>
        public void SnapToGrid(Precision settings)
        {
            this.ExternProfile.RoundToTolerance(settings);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                GetHolesProfileAt(i).RoundToTolerance(settings);
            }
        }

        /// <summary>
        /// Holes are deep-copied, while the outline is copied into the existing ExternProfile.
        /// </summary>
        public void CopyFrom(PolygonalShape source)
        {
            // The outline is copied into the existing ExternProfile object, so this needs
            // ExternProfile to be non-null; a shape made by the default constructor must get
            // SetExternPolygon first.
            ExternProfile.CopyFrom(source.GetExternPolygon());

            // The old holes are dropped before the source's holes are added, so the hole count
            // ends equal to source.GetHoleCount().
            this.PolygonHoles.Clear();

            for (int i = 0; i < source.GetHoleCount(); i++)
            {
                this.PolygonHoles.Add(new OffsetProfilo2D(source.GetHolesProfileAt(i)));
            }
        }

        /// <summary>
        /// One offset moves the outline and all holes together. NudgeFromBounds and the Level3 and
        /// Level4 retries of CombineShape move whole shapes through this method.
        /// </summary>
        public void Translate(PuntoIncrementale offset)
        {
            this.ExternProfile.Translate(offset);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                PolygonHoles[i].Translate(offset);
            }
        }

        /// <summary>
        /// The hole is appended at index GetHoleCount() without any test against the outline or the
        /// other holes.
        /// </summary>
        public void AddHole(OffsetProfilo2D hole)
        {
            this.PolygonHoles.Add(hole);
        }

        /// <summary>
        /// List&lt;T&gt;.RemoveAt throws ArgumentOutOfRangeException for an index outside
        /// 0..GetHoleCount()-1, and every later hole moves down one index.
        /// </summary>
        public void RemoveHoleAt(int index)
        {
            this.PolygonHoles.RemoveAt(index);
        }

        /// <summary>
        /// A point counts only when the outline holds it and no hole does. For example, a point
        /// inside the outline that falls in the second hole returns false at that hole.
        /// </summary>
        public bool ContainsPoint(PuntoDueD point)
        {
            if (!this.ExternProfile.ContainsPoint(point))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].ContainsPoint(point))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the outline is projected into range. For a shape that passes AreHolesValid, every
        /// hole lies inside the outline, so the holes could not widen the range.
        /// </summary>
        public void ProjectOnLine(Linea line, Interval range)
        {
            this.ExternProfile.ProjectOnLine(line, range);
        }

        /// <summary>
        /// Intersections with the outline come first in intersections. Each hole's hits are inserted
        /// at the first position whose distance from line.Start, measured by DistanceTo, is not below
        /// the distance of that hole's first hit, so the order along the line is kept. This assumes
        /// each hole's hits arrive already sorted.
        /// </summary>
        public bool FindRayIntersections(Linea line, PointList intersections)
        {
            // hits is a scratch list. It takes the outline's results first, then each hole's
            // results in turn.
            PointList hits = new PointList();

            this.ExternProfile.FindRayIntersections(line, hits);
            // intersections is not cleared here, so any points it already held stay in place and
            // take part in the ordering below.
            intersections.TakeAll(hits);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                // hits[0] is read only after the hole reports success, and that read requires hits
                // to be non-empty in that case.
                if (PolygonHoles[i].FindRayIntersections(line, hits))
                {
                    // Example: the outline hits are at distances 2 and 9 from line.Start and a
                    // hole adds hits at 4 and 6. firstHitDistance is 4, the scan stops at j = 1
                    // because 9 >= 4, and the list becomes 2, 4, 6, 9.
                    double firstHitDistance = line.Start.DistanceTo(hits[0]);

                    int j = 0;

                    while (j < intersections.Count)
                    {
                        if (line.Start.DistanceTo(intersections[j]) >= firstHitDistance)
                        {
                            break;
                        }

                        ++j;
                    }

                    intersections.InsertRange(j, hits);
                    // Clearing hits lets the next hole's call start from an empty list, so hits[0]
                    // always belongs to the hole being placed.
                    hits.Clear();
                }
            }

            // The result also counts points that intersections held before the call, so it can be
            // true even when nothing was hit this time.
            return intersections.Count > 0;
        }

        /// <summary>
        /// Unlike FindRayIntersections, the points are not sorted. The outline's points come first,
        /// then each hole's points in hole order, all appended to intersections.
        /// </summary>
        public bool FindIntersections(BaseLineaArco curve, PointList intersections)
        {
            PointList hits = new PointList();

            ExternProfile.FindIntersections(curve, hits);

            for (int j = 0; j < this.PolygonHoles.Count; j++)
            {
                this.PolygonHoles[j].FindIntersections(curve, hits);
            }

            // found is taken from hits before the transfer, so it reports only points found by
            // this call and not what intersections held before.
            bool found = hits.Count != 0;

            intersections.TakeAll(hits);

            return found;
        }

        /// <summary>
        /// As in ProjectOnLine, only the outline contributes to range; this overload projects along
        /// a direction through ProjectOnAxis.
        /// </summary>
        public void ProjectOnDirection(PuntoIncrementale direction, Interval range)
        {
            this.ExternProfile.ProjectOnAxis(direction, range);
        }

        /// <summary>
        /// Groups flat profiles into shapes. A profile becomes a hole of the first shape or
        /// candidate that holds its first point, and candidates inside a profile become its holes.
        /// Profiles left unassigned become one shape each. profiles is emptied as a side effect.
        /// </summary>
        public static void GroupIntoShapes(List<PolygonalShape> shapes, List<OffsetProfilo2D> profiles)
        {
            // unassigned holds profiles that are not yet the outline or a hole of any shape. Any
            // of them may later become a hole of a new shape or the outline of one.
            List<OffsetProfilo2D> unassigned = new List<OffsetProfilo2D>();

            // shapesWithHoles collects the shapes built while grouping. Each one gets at least one
            // hole when it is created.
            List<PolygonalShape> shapesWithHoles = new List<PolygonalShape>();

            // Walking from the end lets RemoveAt(i) remove the current profile without shifting
            // any profile that has not been visited yet. When the loop ends, profiles is empty.
            for (int i = profiles.Count - 1; i >= 0; i--)
            {
                bool assigned = false;

                OffsetProfilo2D profile = profiles[i];

                profiles.RemoveAt(i);

                for (int shapeIndex = 0; shapeIndex < shapesWithHoles.Count; shapeIndex++)
                {
                    // One point, the first point of the profile's first segment, stands for the
                    // whole profile. The profile must therefore have at least one segment, and the
                    // test treats it as lying wholly on one side of each outline. The first shape
                    // that holds the point gets the profile.
                    if (shapesWithHoles[shapeIndex].GetExternPolygon().ContainsPoint(profile.GetListaLineaArco()[0].GetFirstPoint()))
                    {
                        shapesWithHoles[shapeIndex].AddHole(profile);

                        assigned = true;

                        break;
                    }
                }

                if (!assigned)
                {
                    int candidateIndex = 0;

                    bool isOutline = false;

                    // Example: processing profiles [A, B, C] from the end, C and then B go to
                    // unassigned. A does not hold C but holds B, so A becomes an outline with hole
                    // B, and the result is C alone followed by A with B.
                    while (candidateIndex < unassigned.Count)
                    {
                        // Once profile has become the outline of a new shape (isOutline), further
                        // tests only gather more holes into that same new shape.
                        if (!isOutline && unassigned[candidateIndex].ContainsPoint(profile.GetListaLineaArco()[0].GetFirstPoint()))
                        {
                            // The candidate holds the profile, so the candidate becomes the
                            // outline of a new shape and the profile becomes its hole. The search
                            // for this profile ends here.
                            shapesWithHoles.Add(new PolygonalShape());

                            shapesWithHoles[shapesWithHoles.Count - 1].SetExternPolygon(unassigned[candidateIndex]);

                            unassigned.RemoveAt(candidateIndex);

                            shapesWithHoles[shapesWithHoles.Count - 1].AddHole(profile);

                            assigned = true;

                            break;
                        }
                        else
                        {
                            // The profile holds the candidate, so the candidate becomes a hole and
                            // the profile becomes, or stays, the outline of the newest shape.
                            if (profile.ContainsPoint(unassigned[candidateIndex].GetListaLineaArco()[0].GetFirstPoint()))
                            {
                                if (!isOutline)
                                {
                                    isOutline = true;

                                    shapesWithHoles.Add(new PolygonalShape());

                                    shapesWithHoles[shapesWithHoles.Count - 1].SetExternPolygon(profile);

                                    shapesWithHoles[shapesWithHoles.Count - 1].AddHole(unassigned[candidateIndex]);

                                    unassigned.RemoveAt(candidateIndex);
                                }
                                else
                                {
                                    shapesWithHoles[shapesWithHoles.Count - 1].AddHole(unassigned[candidateIndex]);

                                    unassigned.RemoveAt(candidateIndex);
                                }
                                // Once it is an outline, the profile must not go to unassigned,
                                // because it already lives in shapesWithHoles.
                                assigned = true;
                            }
                            else
                            {
                                // The index moves on only when nothing was removed, because
                                // RemoveAt already shifts the next candidate into candidateIndex.
                                candidateIndex++;
                            }
                        }
                    }
                }

                // A profile that neither holds nor is held by anything waits in unassigned. A
                // later profile may still pair with it.
                if (!assigned)
                {
                    unassigned.Add(profile);
                }
            }

            // Every profile left unassigned becomes a shape with no holes, and these shapes come
            // before shapesWithHoles in the output order.
            for (int j = 0; j < unassigned.Count; j++)
            {
                PolygonalShape shape = new PolygonalShape();
                shape.SetExternPolygon(unassigned[j]);
                shapes.Add(shape);
            }

            // shapes is appended to, not cleared, so anything the caller put there stays in front.
            shapes.AddRange(shapesWithHoles);
        }

        /// <summary>
        /// The same angle and center go to the outline and every hole, through RotateClockwise, so
        /// the holes turn with the outline.
        /// </summary>
        public void Rotate(double angle, PuntoDueD center)
        {
            this.ExternProfile.RotateClockwise(angle, center);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].RotateClockwise(angle, center);
            }
        }

        /// <summary>
        /// Replaces the hole in place, so the index must already exist. The new profile is not
        /// checked against the outline.
        /// </summary>
        public void SetHole(int index, OffsetProfilo2D hole)
        {
            this.PolygonHoles[index] = hole;
        }

        /// <summary>
        /// The result is the OR of IsInsideOrNear over the outline and every hole, using one
        /// tolerance. Holes do not subtract here as they do in ContainsPoint.
        /// </summary>
        public bool IsInsideOrNear(PuntoDueD point, double tolerance)
        {
            if (ExternProfile.IsInsideOrNear(point, tolerance))
            {
                return true;
            }

            for (int k = 0; k < this.PolygonHoles.Count; k++)
            {
                if (this.PolygonHoles[k].IsInsideOrNear(point, tolerance))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the smallest absolute distance over the outline and all holes, and writes that
        /// profile's points back into nearest and profileNearest. A return of 0 means contact and
        /// ends the search early. The sign stays positive only if the outline gave a negative value
        /// and no hole did.
        /// </summary>
        public double SignedDistanceToProfile(OffsetProfilo2D profile, PuntoDueD nearest, PuntoDueD profileNearest)
        {
            // These keep the best pair of points found so far. nearest and profileNearest serve
            // only as the output buffers of each call.
            var bestNearest = new PuntoDueD();

            var bestProfileNearest = new PuntoDueD();

            double distance = ExternProfile.SignedDistanceToProfile(profile, nearest, profileNearest);

            // When the outline touches the profile, nearest and profileNearest keep the points
            // that the outline call wrote.
            if (distance == 0.0)
            {
                return 0.0;
            }

            // The points from the outline are saved, because each hole's call overwrites nearest
            // and profileNearest even when that hole is not the closest.
            bestNearest.CopyFrom(nearest);
            bestProfileNearest.CopyFrom(profileNearest);

            // inside starts from the outline's sign alone. Example: an outline result of -5 gives
            // inside = true and distance 5.
            bool inside = distance < 0.0;

            distance = Math.Abs(distance);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double holeDistance = this.PolygonHoles[i].SignedDistanceToProfile(profile, nearest, profileNearest);

                if (holeDistance == 0.0)
                {
                    // On a touch, nearest and profileNearest hold that hole's points, not the best
                    // points saved so far.
                    return 0.0;
                }

                // Continuing the example: a hole result of -2 sets inside to false, and 2 < 5
                // makes it the best, so the method returns -2. A hole result of +3 instead would
                // give a return of +3.
                if (holeDistance < 0.0)
                {
                    inside = false;
                }

                if (Math.Abs(holeDistance) < distance)
                {
                    bestNearest.CopyFrom(nearest);
                    bestProfileNearest.CopyFrom(profileNearest);
                    distance = Math.Abs(holeDistance);
                }
            }
            // The outputs are restored to the points of whichever profile gave the smallest
            // absolute distance.
            nearest.CopyFrom(bestNearest);
            profileNearest.CopyFrom(bestProfileNearest);

            if (inside)
            {
                return distance;
            }

            return -distance;
        }

        /// <summary>
        /// Difference: this shape keeps its part outside other, and other keeps its part inside
        /// this shape.
        /// </summary>
        public void SubtractShape(PolygonalShape other, List<PolygonalShape> result, Precision settings)
        {
            this.CombineShape(other, result, false, true, settings);
        }

        /// <summary>
        /// Core of union, intersection and difference. keepThisInside and keepOtherInside choose
        /// which side of the other shape each input keeps; the wrappers pass (false,false),
        /// (true,true) and (false,true). Nothing is added to result when either outline is empty or
        /// the two envelopes do not overlap.
        /// </summary>
        public void CombineShape(PolygonalShape other, List<PolygonalShape> result, bool keepThisInside, bool keepOtherInside, Precision settings)
        {
            // Either outline having no segments leaves result unchanged. SplitAtCrossings applies
            // the same guard.
            if (this.ExternProfile.GetListaLineaArco().Count != 0 && other.GetExternPolygon().GetListaLineaArco().Count != 0)
            {
                // Disjoint envelopes cannot produce crossings, so the whole operation is skipped,
                // including for a union.
                if (this.ExternProfile.GetEnvelope().Intersects(other.GetExternPolygon().GetEnvelope()))
                {
                    // settings.Mode chooses the strategy. Level0 computes directly, and the other
                    // levels adjust the geometry or tolerance and then run Level0. Each restores
                    // its own mode afterwards, so settings.Mode ends as it started.
                    switch (settings.Mode)
                    {
                        case Precision.Strategy.Level0:
                            {
                                var keptHoles = new List<OffsetProfilo2D>();

                                var otherKeptHoles = new List<OffsetProfilo2D>();

                                var chains = new ChainList();

                                var otherChains = new ChainList();

                                // The open chains cut from both shapes are collected into
                                // chains and otherChains. Hole profiles that no crossing touches
                                // go into keptHoles and otherKeptHoles when their side is kept.
                                PolygonalShape.SplitAtCrossings(this, keepThisInside, other, keepOtherInside, chains, otherChains, keptHoles, otherKeptHoles, settings);

                                // Both shapes' chains must sit in one container before
                                // MergeOpenChains can join them into closed loops.
                                chains.AppendAndClear(otherChains);

                                if (chains.Count > 0)
                                {
                                    // MergeOpenChains joins the open chains from both shapes into
                                    // longer chains. The loop below then accepts only the closed
                                    // ones.
                                    chains.MergeOpenChains();

                                    var loops = new List<OffsetProfilo2D>();

                                    // The chains are read from last to first, so loops comes out
                                    // in reverse chain order. Nothing is removed from chains here.
                                    for (int i = chains.Count - 1; i >= 0; i--)
                                    {
                                        SegmentChain chain = chains[i];

                                        // A chain that does not close into a loop is dropped, and
                                        // settings.IncrementCounter() counts it.
                                        if (chain.IsClosed(true))
                                        {
                                            loops.Add(new OffsetProfilo2D());
                                            loops[loops.Count - 1].SetListaLineaArco(chain);
                                        }
                                        else
                                        {
                                            settings.IncrementCounter();
                                        }
                                    }

                                    // GroupIntoShapes takes a List<PolygonalShape>, and
                                    // containerLayers is passed in that role. It receives the
                                    // grouped shapes, and the loops list ends empty.
                                    var containerLayers = new ContenitoreLivello();

                                    PolygonalShape.GroupIntoShapes(containerLayers, loops);

                                    // The kept holes, those that no crossing touched, are passed
                                    // to DistributeProfiles for the shapes just built, first this
                                    // shape's holes and then other's.
                                    containerLayers.DistributeProfiles(keptHoles);
                                    containerLayers.DistributeProfiles(otherKeptHoles);

                                    // With both flags false, only one result shape is accepted as
                                    // normal. Any other count is recorded by
                                    // settings.IncrementCounter().
                                    if (!keepThisInside && !keepOtherInside && containerLayers.Count != 1)
                                    {
                                        settings.IncrementCounter();
                                    }

                                    // The shapes are added to the caller's result before
                                    // containerLayers is cleared, so they stay in result.
                                    result.AddRange(containerLayers);

                                    containerLayers.Clear();
                                }
                                break;
                            }
                        case Precision.Strategy.Level1:
                            {
                                // Works on a copy, so other itself is never moved.
                                var movedOther = new PolygonalShape(other);

                                // The random move from NudgeFromBounds changes the copy's position
                                // a little before the plain Level0 attempt.
                                movedOther.NudgeFromBounds();

                                // Switching to Level0 for the recursive call makes it compute
                                // directly instead of entering this case again. The mode is
                                // restored right after.
                                settings.Mode = Precision.Strategy.Level0;

                                this.CombineShape(movedOther, result, keepThisInside, keepOtherInside, settings);

                                settings.Mode = Precision.Strategy.Level1;
                                break;
                            }
                        case Precision.Strategy.Level2:
                            {
                                var commonBox = new BoundingBox();

                                // The retry runs only when GetIntersection of the two envelopes
                                // gives a valid commonBox. That box sets the tolerance of settings
                                // (SetToleranceFromBox) before the recursion under Level3.
                                bool isValid = ExternProfile.GetEnvelope().GetIntersection(other.GetExternPolygon().GetEnvelope(), commonBox);

                                // If the envelopes have no valid common box, this case adds
                                // nothing to result.
                                if (isValid)
                                {
                                    settings.SetToleranceFromBox(commonBox, false);

                                    // Level2 hands over to Level3, which in turn recurses under
                                    // Level0. The call chain is therefore Level2, then Level3,
                                    // then Level0.
                                    settings.Mode = Precision.Strategy.Level3;

                                    this.CombineShape(other, result, keepThisInside, keepOtherInside, settings);

                                    settings.Mode = Precision.Strategy.Level2;
                                }
                                break;
                            }
                        case Precision.Strategy.Level3:
                            {
                                var movedThis = new PolygonalShape(this);
                                var movedOther = new PolygonalShape(other);

                                movedThis.SnapToGrid(settings);
                                movedOther.SnapToGrid(settings);

                                // The sign of each component of the vector between the two
                                // envelope end points decides which way the second shape moves.
                                // Only the signs are kept; each magnitude is replaced by
                                // settings.GetTolerance().
                                var shift = new PuntoIncrementale(movedThis.GetExternPolygon().GetEnvelope().GetEndPnt(), movedOther.GetExternPolygon().GetEnvelope().GetEndPnt());

                                // A component that is exactly zero is not positive, so it takes
                                // -step like a negative one.
                                double step = settings.GetTolerance();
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

                                // The X and Y factors differ, so the move is not along the
                                // diagonal. For example, with GetTolerance() = 1 and both signs
                                // positive, the offset is (0.411923, 0.313131).
                                shift.X *= 0.411923;
                                shift.Y *= 0.313131;

                                // Only the copy of the second shape is moved. movedThis stays at
                                // its snapped position.
                                movedOther.Translate(shift);

                                // The recursion below runs the direct strategy on the snapped and
                                // moved copies.
                                settings.Mode = Precision.Strategy.Level0;

                                // The operation recurses on the moved copies. Tolerance is then
                                // applied to every shape in result, including any that were there
                                // before this call.
                                movedThis.CombineShape(movedOther, result, keepThisInside, keepOtherInside, settings);

                                for (int j = 0; j < result.Count; j++)
                                {
                                    result[j].SnapToGrid(settings);
                                }

                                // Restored to Level3, so a Level2 caller can then restore its own
                                // Level2 as well.
                                settings.Mode = Precision.Strategy.Level3;
                                break;
                            }
                        case Precision.Strategy.Level4:
                            {
                                // The copy of other is the only thing moved. This shape itself
                                // takes part in the recursive call as it is.
                                var movedOther = new PolygonalShape(other);

                                // Same move as Level3, but this shape is not copied and no
                                // tolerance is applied beforehand.
                                var shift = new PuntoIncrementale(this.ExternProfile.GetEnvelope().GetEndPnt(), movedOther.GetExternPolygon().GetEnvelope().GetEndPnt());

                                double step = settings.GetTolerance();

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

                                // The move uses the same sign rule and the same X and Y factors as
                                // Level3.
                                movedOther.Translate(shift);

                                settings.Mode = Precision.Strategy.Level0;

                                this.CombineShape(movedOther, result, keepThisInside, keepOtherInside, settings);

                                // As in Level3, every shape in result is snapped, including any
                                // that were there before this call.
                                for (int k = 0; k < result.Count; k++)
                                {
                                    result[k].SnapToGrid(settings);
                                }

                                settings.Mode = Precision.Strategy.Level4;
                                break;
                            }
                        // A mode not listed here adds nothing to result.
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds every crossing between the outlines and holes of both shapes, then splits each
        /// profile into chains in firstChains and secondChains. Holes that nothing crosses are copied
        /// to firstKeptHoles and secondKeptHoles only when their inside/outside test matches the keep
        /// flag.
        /// </summary>
        public static void SplitAtCrossings(PolygonalShape first, bool keepFirstInside, PolygonalShape second, bool keepSecondInside, ChainList firstChains, ChainList secondChains, List<OffsetProfilo2D> firstKeptHoles, List<OffsetProfilo2D> secondKeptHoles, Precision settings)
        {
            // Both outlines need segments, because the code below reads GetListaLineaArco()[0] of
            // each outline.
            if (first.GetExternPolygon().GetListaLineaArco().Count != 0 && second.GetExternPolygon().GetListaLineaArco().Count != 0)
            {
                // crossings is a scratch list that is refilled by each FindIntersections call and
                // then moved on to a per-profile list.
                var crossings = new PointList();

                var firstCrossings = new PointList();

                var secondCrossings = new PointList();

                // firstIndices and firstCrossings are filled by the same calls in the same order,
                // first the outline-versus-outline call and then each call against a hole of
                // second. secondIndices and secondCrossings work the same way.
                List<int> firstIndices = new List<int>();

                List<int> secondIndices = new List<int>();

                List<PointList> firstHoleCrossings = new List<PointList>();

                List<PointList> secondHoleCrossings = new List<PointList>();

                List<List<int>> firstHoleIndices = new List<List<int>>();

                List<List<int>> secondHoleIndices = new List<List<int>>();

                int firstHoleCount = first.GetHoleCount();
                int secondHoleCount = second.GetHoleCount();

                // Crossing points between the two outer outlines go into crossings. Their segment
                // indices on each outline go into firstIndices and secondIndices.
                first.GetExternPolygon().GetListaLineaArco().FindIntersections(second.GetExternPolygon().GetListaLineaArco(), crossings, firstIndices, secondIndices, first.GetExternPolygon().GetEnvelope(), second.GetExternPolygon().GetEnvelope());

                // firstCrossings holds copies of the crossings on first's outline. secondCrossings
                // receives the originals, which will split second's outline.
                firstCrossings.AppendCopies(crossings);

                secondCrossings.TakeAll(crossings);

                // Each hole of second is tested against the outline of first. The points are kept
                // twice: copies for splitting first's outline and originals for splitting that
                // hole.
                for (int i = 0; i < secondHoleCount; i++)
                {
                    secondHoleCrossings.Add(new PointList());
                    secondHoleIndices.Add(new List<int>());

                    // Holes of second whose envelope misses first's outline are skipped, but
                    // still get an empty entry so the indices stay aligned with the holes.
                    if (first.GetExternPolygon().GetEnvelope().Intersects(second.GetHolesProfileAt(i).GetEnvelope()))
                    {
                        first.GetExternPolygon().GetListaLineaArco().FindIntersections(second.GetHolesProfileAt(i).GetListaLineaArco(), crossings, firstIndices, secondHoleIndices[i], first.GetExternPolygon().GetEnvelope(), second.GetHolesProfileAt(i).GetEnvelope());

                        firstCrossings.AppendCopies(crossings);

                        secondHoleCrossings[i].TakeAll(crossings);
                    }
                }

                // Mirror of the loop above: each hole of first is tested against the outline of
                // second, feeding secondCrossings and firstHoleCrossings[j].
                for (int j = 0; j < firstHoleCount; j++)
                {
                    firstHoleCrossings.Add(new PointList());
                    firstHoleIndices.Add(new List<int>());

                    if (second.GetExternPolygon().GetEnvelope().Intersects(first.GetHolesProfileAt(j).GetEnvelope()))
                    {
                        second.GetExternPolygon().GetListaLineaArco().FindIntersections(first.GetHolesProfileAt(j).GetListaLineaArco(), crossings, secondIndices, firstHoleIndices[j], second.GetExternPolygon().GetEnvelope(), first.GetHolesProfileAt(j).GetEnvelope());

                        secondCrossings.AppendCopies(crossings);

                        firstHoleCrossings[j].TakeAll(crossings);
                    }
                }
                // ContainsPoint on a whole shape excludes its holes, so a start point that falls
                // in a hole of second counts as outside.
                bool firstStartsInside = second.ContainsPoint(first.GetExternPolygon().GetListaLineaArco()[0].GetFirstPoint());

                bool secondStartsInside = first.ContainsPoint(second.GetExternPolygon().GetListaLineaArco()[0].GetFirstPoint());

                // With no crossings and neither outline starting inside the other, nothing is
                // split, not even the holes. Both chain lists stay empty and CombineShape adds
                // nothing to result.
                if (firstCrossings.Count != 0 || secondCrossings.Count != 0 || firstStartsInside || secondStartsInside)
                {
                    first.GetExternPolygon().SplitAndKeep(firstCrossings, firstIndices, firstChains, firstStartsInside, keepFirstInside);

                    second.GetExternPolygon().SplitAndKeep(secondCrossings, secondIndices, secondChains, secondStartsInside, keepSecondInside);

                    // A closed outline crossed cleanly by closed profiles meets them an even
                    // number of times. An odd count is recorded through IncrementCounter, and the
                    // split still goes ahead.
                    if (firstCrossings.Count % 2 != 0)
                    {
                        settings.IncrementCounter();
                    }

                    if (secondCrossings.Count % 2 != 0)
                    {
                        settings.IncrementCounter();
                    }

                    // Hole-against-hole crossings are added on top of the outline crossings
                    // already stored for each hole, and each pair is tested only when their
                    // envelopes meet.
                    for (int k = 0; k < firstHoleCount; k++)
                    {
                        for (int l = 0; l < secondHoleCount; l++)
                        {
                            OffsetProfilo2D firstHole = first.GetHolesProfileAt(k);
                            OffsetProfilo2D secondHole = second.GetHolesProfileAt(l);

                            if (firstHole.GetEnvelope().Intersects(secondHole.GetEnvelope()))
                            {
                                firstHole.GetListaLineaArco().FindIntersections(secondHole.GetListaLineaArco(), crossings, firstHoleIndices[k], secondHoleIndices[l], firstHole.GetEnvelope(), secondHole.GetEnvelope());
                                firstHoleCrossings[k].AppendCopies(crossings);
                                secondHoleCrossings[l].TakeAll(crossings);
                            }
                        }
                    }

                    for (int m = 0; m < firstHoleCount; m++)
                    {
                        OffsetProfilo2D firstHole = first.GetHolesProfileAt(m);

                        if (firstHoleCrossings[m].Count % 2 != 0)
                        {
                            settings.IncrementCounter();
                        }

                        // A hole with no segments is skipped, which avoids reading element [0] of
                        // an empty list.
                        if (firstHole.GetListaLineaArco().Count != 0)
                        {
                            bool holeStartsInside = second.ContainsPoint(firstHole.GetListaLineaArco()[0].GetFirstPoint());

                            // A hole that nothing crosses is kept whole or dropped whole. For
                            // example, an intersection (keepFirstInside true) keeps a hole of
                            // first that lies inside second, and a union keeps it only when it
                            // lies outside second.
                            if (firstHoleCrossings[m].Count == 0)
                            {
                                if (holeStartsInside == keepFirstInside)
                                {
                                    firstKeptHoles.Add(new OffsetProfilo2D(firstHole));
                                }
                            }
                            else
                            {
                                // A crossed hole is cut into chains that join the outline chains
                                // in firstChains, so MergeOpenChains can link the hole pieces with
                                // the outline pieces.
                                firstHole.SplitAndKeep(firstHoleCrossings[m], firstHoleIndices[m], firstChains, holeStartsInside, keepFirstInside);
                            }
                        }
                    }

                    for (int n = 0; n < secondHoleCount; n++)
                    {
                        OffsetProfilo2D secondHole = second.GetHolesProfileAt(n);

                        if (secondHoleCrossings[n].Count % 2 != 0)
                        {
                            settings.IncrementCounter();
                        }

                        if (secondHole.GetListaLineaArco().Count != 0)
                        {
                            // Same test as for first's holes, but against first. Here
                            // keepSecondInside picks which pieces of second's holes survive.
                            bool holeStartsInside = first.ContainsPoint(secondHole.GetListaLineaArco()[0].GetFirstPoint());

                            if (secondHoleCrossings[n].Count == 0)
                            {
                                if (holeStartsInside == keepSecondInside)
                                {
                                    secondKeptHoles.Add(new OffsetProfilo2D(secondHole));
                                }
                            }
                            else
                            {
                                secondHole.SplitAndKeep(secondHoleCrossings[n], secondHoleIndices[n], secondChains, holeStartsInside, keepSecondInside);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as the outline or any single hole meets the curve. The holes are checked in
        /// index order.
        /// </summary>
        public bool IntersectsCurve(BaseLineaArco curve)
        {
            if (ExternProfile.IntersectsCurve(curve))
            {
                return true;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].IntersectsCurve(curve))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The other shape fits only if its outline and every one of its holes pass ContainsProfile
        /// against this shape, which also rules out overlap with this shape's holes.
        /// </summary>
        public bool ContainsShape(PolygonalShape other)
        {
            if (!ContainsProfile(other.GetExternPolygon()))
            {
                return false;
            }

            for (int i = 0; i < other.GetHoleCount(); i++)
            {
                if (!ContainsProfile(other.GetHolesProfileAt(i)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces the outline without touching the holes, so holes set earlier are not checked
        /// against the new outline.
        /// </summary>
        public void SetExternPolygon(OffsetProfilo2D outline)
        {
            this.ExternProfile = outline;
        }

        public OffsetProfilo2D GetHolesProfileAt(int index)
        {
            return this.PolygonHoles[index];
        }

        /// <summary>
        /// Point reflection about center through ReflectAbout, applied to the outline and each hole
        /// alike.
        /// </summary>
        public void Mirror(PuntoDueD center)
        {
            this.ExternProfile.ReflectAbout(center);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].ReflectAbout(center);
            }
        }

        /// <summary>
        /// One factor and center for the outline and every hole, so the holes stay in proportion to
        /// the outline.
        /// </summary>
        public void Scale(double factor, PuntoDueD center)
        {
            this.ExternProfile.Scale(factor, center);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].Scale(factor, center);
            }
        }

        /// <summary>
        /// Union: both flags are false, so each shape keeps its part outside the other.
        /// CombineShape records any result count other than one.
        /// </summary>
        public void UnionShape(PolygonalShape other, List<PolygonalShape> result, Precision settings)
        {
            this.CombineShape(other, result, false, false, settings);
        }

        /// <summary>
        /// Same sign and minimum rule as SignedDistanceToProfile, but with no points reported.
        /// Example: an outline result of -4 and a hole result of +1 return +1.
        /// </summary>
        public double SignedDistanceToCurve(BaseLineaArco curve)
        {
            double distance = this.ExternProfile.SignedDistanceToCurve(curve);

            if (distance == 0.0)
            {
                return 0.0;
            }

            bool inside = distance < 0.0;

            distance = Math.Abs(distance);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double holeDistance = this.PolygonHoles[i].SignedDistanceToCurve(curve);

                if (holeDistance == 0.0)
                {
                    return 0.0;
                }

                if (holeDistance < 0.0)
                {
                    inside = false;
                }

                if (Math.Abs(holeDistance) < distance)
                {
                    distance = Math.Abs(holeDistance);
                }
            }

            if (inside)
            {
                return distance;
            }

            return -distance;
        }

        /// <summary>
        /// True when this shape's material overlaps the outline of other (see the profile overload)
        /// and no hole of other fully contains this shape's outline.
        /// </summary>
        public bool Overlaps(PolygonalShape other)
        {
            // The overload for a profile tests this shape's own holes. This overload adds the test
            // against other's holes, returning false when one of them fully contains this outline.
            if (!this.Overlaps(other.GetExternPolygon()))
            {
                return false;
            }

            for (int i = 0; i < other.GetHoleCount(); i++)
            {
                if (other.GetHolesProfileAt(i).ContainsProfile(this.ExternProfile))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The profile must fit in the outline and must not overlap any hole. Overlapping a single
        /// hole is enough to return false.
        /// </summary>
        public bool ContainsProfile(OffsetProfilo2D profile)
        {
            if (!this.ExternProfile.ContainsProfile(profile))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].OverlapsProfile(profile))
                {
                    return false;
                }
            }

            return true;
        }

        public double SignedDistanceToPoint(PuntoDueD point)
        {
            // Unlike the curve and profile variants, there is no early return on zero; a zero is
            // simply the smallest absolute value and returns as -0.0 or 0.0.
            double distance = this.ExternProfile.DistanceTo(point);

            bool inside = distance < 0.0;

            distance = Math.Abs(distance);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double holeDistance = this.PolygonHoles[i].DistanceTo(point);

                if (holeDistance < 0.0)
                {
                    inside = false;
                }

                if (Math.Abs(holeDistance) < distance)
                {
                    distance = Math.Abs(holeDistance);
                }
            }

            if (inside)
            {
                return distance;
            }

            return -distance;
        }

        /// <summary>
        /// Intersection: both flags are true, so each shape keeps only its part inside the other.
        /// </summary>
        public void IntersectShape(PolygonalShape other, List<PolygonalShape> result, Precision settings)
        {
            this.CombineShape(other, result, true, true, settings);
        }

        public bool HasSelfIntersections()
        {
            var allSegments = new SegmentChain();

            // InsertRange at 0 prepends each list, so the last hole's segments end up first and
            // the outline's segments last. The self-intersection test then covers crossings
            // between holes and the outline as well.
            allSegments.InsertRange(0, this.ExternProfile.GetListaLineaArco());

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                allSegments.InsertRange(0, this.PolygonHoles[i].GetListaLineaArco());
            }

            return allSegments.HasSelfIntersection();
        }

        public bool IntersectsProfile(OffsetProfilo2D profile)
        {
            if (this.ExternProfile.IntersectsProfile(profile))
            {
                return true;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (PolygonHoles[i].IntersectsProfile(profile))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the shape by a random amount between 10 and 100 times
        /// GeometryConstants.RelativeTolerance scaled by the larger coordinate of the envelope's max
        /// corner, with a random sign on each axis. This breaks degenerate contacts before the retry.
        /// </summary>
        public void NudgeFromBounds()
        {
            // The scale comes from the envelope's max corner alone. For example, a corner at (0,
            // 0) makes both bounds of the range 0.
            PuntoDueD maxCorner = ExternProfile.GetEnvelope().MaxCorner();

            double scale = Math.Max(maxCorner.X, maxCorner.Y) * GeometryConstants.RelativeTolerance;

            // If s is the larger corner coordinate times RelativeTolerance, each axis offset is
            // drawn between 10s and 100s and then given its own random sign.
            var range = new RandomRange(scale * 10.0, scale * 100.0);

            var shift = new PuntoIncrementale(range.NextDouble(), range.NextDouble());

            if (range.NextBool())
            {
                shift.X = -shift.X;
            }

            if (range.NextBool())
            {
                shift.Y = -shift.Y;
            }

            this.Translate(shift);
        }

        /// <summary>
        /// True when the outline overlaps the profile (OverlapsProfile) and no hole fully contains
        /// the profile (ContainsProfile).
        /// </summary>
        public bool Overlaps(OffsetProfilo2D profile)
        {
            // Overlap with the outline is required, and a hole that fully contains the profile
            // cancels it. A hole that only partly overlaps the profile does not.
            if (!this.ExternProfile.OverlapsProfile(profile))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (PolygonHoles[i].ContainsProfile(profile))
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHoleCount()
        {
            return this.PolygonHoles.Count;
        }

        ~PolygonalShape()
        {

        }

        /// <summary>
        /// Sums the segment counts of the outline and every hole, so shapes that differ only in how
        /// their holes are split give different totals.
        /// </summary>
        public int CountSegments()
        {
            int count = this.ExternProfile.GetListaLineaArco().Count;

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                count += this.PolygonHoles[i].GetListaLineaArco().Count;
            }

            return count;
        }

        /// <summary>
        /// The outline object is kept and cleared with ClearAll, while the holes are dropped from
        /// the list. ExternProfile therefore stays non-null after Reset.
        /// </summary>
        public void Reset()
        {
            this.ExternProfile.ClearAll();

            this.PolygonHoles.Clear();
        }

        /// <summary>
        /// Every hole must lie inside the outline, and no two holes may overlap.
        /// </summary>
        public bool AreHolesValid()
        {
            // The containment pass comes first, so a hole outside the outline returns false before
            // any pair is compared.
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (!this.ExternProfile.ContainsProfile(this.PolygonHoles[i]))
                {
                    return false;
                }
            }

            // Each unordered pair is tested once through j > i. For example, 4 holes give 6
            // overlap tests.
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                for (int j = i + 1; j < this.PolygonHoles.Count; j++)
                {

                    if (this.PolygonHoles[i].OverlapsProfile(this.PolygonHoles[j]))
                    {
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Adds the outline length and every hole length, so holes increase the total rather than
        /// reduce it.
        /// </summary>
        public double GetTotalLength()
        {
            double length = this.ExternProfile.TotalLength();

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                length += this.PolygonHoles[i].TotalLength();
            }

            return length;
        }

        /// <summary>
        /// Hole profiles in insertion order. Index-based methods and the per-hole lists built in
        /// SplitAtCrossings rely on this order.
        /// </summary>
        protected List<OffsetProfilo2D> PolygonHoles;
        /// <summary>
        /// The outer boundary. It is null after the default constructor until SetExternPolygon is
        /// called.
        /// </summary>
        protected OffsetProfilo2D ExternProfile;
    }
}
