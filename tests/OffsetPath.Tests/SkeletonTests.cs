/*
 * Checks the straight-skeleton bookkeeping: rings of bones, their links to the skeleton segments
 * at polygon corners, and the skeleton's queue of bones ordered by event offset. The Bones helper
 * builds a fixture for any polygon by leaving a short segment from each corner towards the average
 * of the corners, then spanning a bone between each pair of neighbouring segments. AssertCircle
 * checks the ring invariants after edits: next and previous wrap around, and every bone points
 * back to its ring. The ring facts cover insert, remove, split, join and collapse. The queue facts
 * cover ordering, events taken from segments and attachments, and clearing a passed event.
 */
using System.Collections.Generic;
using System.Linq;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    public class SkeletonTests
    {
        // Bones along the polygon's sides, each between the skeleton segments leaving its two
        // corners towards the given inner point.
        private static List<SkeletonBone> Bones(Skeleton skeleton, params double[] xy)
        {
            // Averages the corners into an inner point, (5,5) for the square 0..10; n = xy.Length
            // / 2 truncates, so a stray last value is ignored.
            var n = xy.Length / 2;
            double cx = 0, cy = 0;
            for (var i = 0; i < n; i++)
            {
                cx += xy[2 * i] / n;
                cy += xy[2 * i + 1] / n;
            }

            var segments = new List<SkeletonLine>();
            for (var i = 0; i < n; i++)
            {
                var corner = new PuntoDueD(xy[2 * i], xy[2 * i + 1]);
                // Sign keeps only the direction, so each segment steps at most one unit per axis:
                // (0,0) in the square gets (1,1), while (4,0) in the 8 x 8 six-corner fixture,
                // straight under the centre, gets (4,1).
                var dx = System.Math.Sign(cx - corner.X);
                var dy = System.Math.Sign(cy - corner.Y);
                segments.Add(new SkeletonLine(corner, new PuntoDueD(corner.X + dx, corner.Y + dy)));
            }

            // Bone i spans segments i and i + 1, and the modulo wraps the last bone back to
            // segment 0, so the bones close a loop.
            return Enumerable.Range(0, n).Select(i => new SkeletonBone(skeleton, segments[i], segments[(i + 1) % n], false)).ToList();
        }

        private static void AssertCircle(BoneRing ring)
        {
            // Adding bones.Count before the modulo keeps the index from going negative, so bone
            // 0's previous is the last bone.
            var bones = ring.GetBones().ToList();
            for (var i = 0; i < bones.Count; i++)
            {
                Assert.Same(bones[(i + 1) % bones.Count], bones[i].GetNext());
                Assert.Same(bones[(i + bones.Count - 1) % bones.Count], bones[i].GetPrevious());
                Assert.Same(ring, bones[i].GetRing());
            }
        }

        [Fact]
        public void RingLinksBonesInACircleAndTheirSegmentsHoldThem()
        {
            var bones = Bones(new Skeleton(), 0, 0, 10, 0, 10, 10, 0, 10);
            var ring = new BoneRing(bones, false);
            Assert.Equal(4, ring.GetBoneCount());
            // GetBones keeps the given order; segment 0 is bone 0's start and the last bone's end,
            // so it owns bones[0] and bones[3], in that order.
            Assert.Equal(bones, ring.GetBones());
            AssertCircle(ring);
            // Each corner segment holds the two bones that meet there.
            Assert.Equal(new[] { bones[0], bones[3] }, bones[0].GetStartSegment().GetOwnedBones());
        }

        [Fact]
        public void InsertAfterBeforeAndRemoveKeepLinksAndCount()
        {
            var skeleton = new Skeleton();
            var bones = Bones(skeleton, 0, 0, 10, 0, 10, 10, 0, 10);
            var spare = Bones(skeleton, 0, 0, 5, 0, 5, 5);
            var ring = new BoneRing(bones, false);

            // Inserting after and then before bones[1] places the spares on either side of it, and
            // the ring grows from 4 to 6.
            ring.InsertAfter(bones[1], spare[0]);
            ring.InsertBefore(bones[1], spare[1]);
            Assert.Equal(new[] { bones[0], spare[1], bones[1], spare[0], bones[2], bones[3] }, ring.GetBones());
            AssertCircle(ring);

            // Removal unlinks the bone completely: its ring, next and previous become null and its
            // start segment drops it, while the ring closes the gap and keeps 5 bones.
            ring.RemoveBone(bones[1]);
            Assert.Equal(5, ring.GetBoneCount());
            AssertCircle(ring);
            Assert.Null(bones[1].GetRing());
            Assert.Null(bones[1].GetNext());
            Assert.Null(bones[1].GetPrevious());
            Assert.DoesNotContain(bones[1], bones[1].GetStartSegment().GetOwnedBones());

            // A bone already in a ring, or a reference outside this one, is refused.
            Assert.Throws<System.ArgumentException>(() => ring.InsertAfter(bones[0], bones[2]));
            // bones[2] is already in the ring, and bones[1] was removed above, so it can serve
            // neither as a reference nor as a bone to remove again; each of these calls throws
            // ArgumentException.
            Assert.Throws<System.ArgumentException>(() => ring.InsertBefore(bones[1], spare[2]));
            Assert.Throws<System.ArgumentException>(() => ring.RemoveBone(bones[1]));
        }

        [Fact]
        public void SplitGivesPartsOfOneMoreAndJoinGivesBothCountsPlusOne()
        {
            var skeleton = new Skeleton();
            var six = Bones(skeleton, 0, 0, 4, 0, 8, 0, 8, 8, 4, 8, 0, 8);
            var ring = new BoneRing(six, false);
            skeleton.AddRing(ring);
            // Split takes six[0] out of every ring and puts the new bones first and second in its
            // place; first runs from six[0]'s end segment to six[3]'s start segment.
            Assert.True(ring.Split(six[0], six[3], out var first, out var second, out var part1, out var part2));
            // 6 segments give parts totalling 7: after target up to start, closed by the first
            // side; the second side, then after start up to target.
            Assert.Equal(new[] { six[4], six[5], first }, part1.GetBones());
            Assert.Equal(new[] { second, six[1], six[2], six[3] }, part2.GetBones());
            AssertCircle(part1);
            AssertCircle(part2);
            // The skeleton lists the two parts in place of the split ring, part1 first.
            Assert.Equal(new[] { part1, part2 }, skeleton.GetRings());
            Assert.Null(six[0].GetRing());
            Assert.Same(six[0].GetEndSegment(), first.GetStartSegment());
            Assert.Same(six[3].GetStartSegment(), first.GetEndSegment());

            var four = Bones(skeleton, 20, 0, 24, 0, 24, 4, 20, 4);
            var five = Bones(skeleton, 30, 0, 34, 0, 36, 2, 34, 4, 30, 4);
            var a = new BoneRing(four, false);
            var b = new BoneRing(five, false);
            skeleton.AddRing(a);
            skeleton.AddRing(b);
            // Join drops four[0] and splices five's bones, from five[3] round to five[2], between
            // the new bones first and second.
            Assert.True(a.Join(four[0], five[2], out first, out second));
            // 4 and 5 segments give 10.
            Assert.Equal(new SkeletonBone[] { first, five[3], five[4], five[0], five[1], five[2], second, four[1], four[2], four[3] }, a.GetBones());
            AssertCircle(a);
            // Only a stays in the skeleton, and b's bones now live in a.
            Assert.DoesNotContain(b, skeleton.GetRings());
            Assert.Null(four[0].GetRing());
        }

        [Fact]
        public void CollapseLeavesOneBoneAndRecordsItsReplacement()
        {
            var skeleton = new Skeleton();
            var three = Bones(skeleton, 0, 0, 6, 0, 0, 6);
            var ring = new BoneRing(three, false);
            var last = Bones(skeleton, 0, 0, 1, 0, 0, 1)[0];
            // CollapseTo leaves last as the ring's only bone, its own next and previous, which
            // AssertCircle checks.
            ring.CollapseTo(last);
            Assert.Equal(new[] { last }, ring.GetBones());
            AssertCircle(ring);
            // Each old bone records last as its replacement and becomes inactive; its start
            // segment no longer owns bones and counts one replacement bone.
            Assert.All(three, bone => Assert.Same(last, bone.GetReplacement()));
            Assert.All(three, bone => Assert.False(bone.IsActive()));
            Assert.All(three, bone => Assert.Empty(bone.GetStartSegment().GetOwnedBones()));
            Assert.All(three, bone => Assert.Equal(1, bone.GetStartSegment().GetReplacementBoneCount()));

            // last now belongs to the first ring, and collapsing another ring onto it throws
            // InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => new BoneRing(Bones(skeleton, 0, 0, 4, 0, 4, 4, 0, 4), false).CollapseTo(last));
        }

        [Fact]
        public void QueueHandsBonesOutByEventOffset()
        {
            var skeleton = new Skeleton();
            var bones = Bones(skeleton, 0, 0, 1, 0, 2, 0, 2, 1, 0, 1);
            // The loop below skips bones[1], so it is queued without any offset ever being set.
            var offsets = new[] { 3.0, double.NaN, 1.0, double.PositiveInfinity, 2.0 };
            for (var i = 0; i < bones.Count; i++)
            {
                if (!double.IsNaN(offsets[i]))
                {
                    bones[i].SetEventOffset(offsets[i]);
                }

                skeleton.AddBone(bones[i]);
            }

            // RiordinaOssa runs after all bones are added and before the first TakeNextBone, which
            // returns null once the queue is empty and so ends the loop.
            skeleton.RiordinaOssa();
            var order = new List<SkeletonBone>();
            for (var bone = skeleton.TakeNextBone(); bone != null; bone = skeleton.TakeNextBone())
            {
                order.Add(bone);
            }

            // Smallest offset first; no event (infinite) and never reckoned (NaN) last.
            Assert.Equal(new[] { bones[2], bones[4], bones[0], bones[3], bones[1] }, order);
        }

        [Fact]
        public void QueuedBonesTakeTheirEventsFromTheirSegmentsAndAttachments()
        {
            // A 10 x 4 rectangle: the short sides' segments meet 2 from them, the long sides' 5.
            var skeleton = new Skeleton();
            var bones = Bones(skeleton, 0, 0, 10, 0, 10, 4, 0, 4);
            var ring = new BoneRing(bones, false);
            skeleton.AddRing(ring);
            bones.ForEach(skeleton.AddBone);
            // At offset 0, each bone's event comes from where its two segments meet: the bottom
            // bone's (1,1) and (-1,1) steps from (0,0) and (10,0) meet at (5,5), 5 above its side.
            skeleton.UpdateNeighbours(bones[0], 0.0);
            skeleton.UpdateEvents(0.0);
            // The comparer allows a difference of up to 1e-9 per element.
            Assert.Equal(new[] { 5.0, 2.0, 5.0, 2.0 }, bones.Select(bone => bone.GetEventOffset()), new Tolerance());

            // The bottom bone attached to the segment at (10, 4), which meets its (10, 0) one at
            // (8, 2): its event comes down to 2 and, tied, it goes first.
            var segment = bones[2].GetStartSegment();
            // Attaching bones[0] to segment 2 lets UpdateAttachments give it the earlier event
            // where that segment meets segment 1, at (8,2).
            segment.AddAttachment(new BoneAttachment(segment, bones[0]));
            skeleton.UpdateAttachments(bones[2], 0.0);
            skeleton.UpdateEvents(0.0);
            Assert.Equal(2.0, bones[0].GetEventOffset(), 9);
            Assert.True(bones[0].IsEventFromAttachment());
            Assert.Same(bones[0], skeleton.TakeNextBone());
            // The three bones left come out at 2, 2 and then 5, so both short sides come before
            // the top side.
            Assert.Equal(new[] { 2.0, 2.0, 5.0 }, new[] { skeleton.TakeNextBone(), skeleton.TakeNextBone(), skeleton.TakeNextBone() }.Select(bone => bone.GetEventOffset()), new Tolerance());

            // Past an event, the bone has none.
            Assert.True(bones[1].UpdateEvent(3.0));
            Assert.True(double.IsPositiveInfinity(bones[1].GetEventOffset()));
            Assert.False(bones[1].UpdateEvent(3.0));
        }

        /// <summary>
        /// Compares doubles to within 1e-9 for the sequence assertions above.
        /// </summary>
        private class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-9;

            /// <summary>
            /// A constant hash puts every value in one bucket, so hashing never separates two
            /// values that Equals treats as equal.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }
}
