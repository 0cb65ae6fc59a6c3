using System.Collections.Generic;

namespace OffsetPath
{
    public class ContenitoreLivello : List<PolygonalShape>
    {
        public ContenitoreLivello()
        {
        }

        /// <summary>
        /// Repeatedly pops the last shape and tries to merge it into each remaining shape; a merge
        /// that yields exactly one shape replaces the partner.
        /// </summary>
        public void ResolveOverlaps()
        {
            ContenitoreLivello contenitoreLivello = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello2 = new ContenitoreLivello();
            while (Count > 0)
            {
                PolygonalShape polygonalShape = this[Count - 1];
                RemoveAt(Count - 1);
                bool flag = false;
                int i = 0;
                while (i < Count && !flag)
                {
                    Precision settings = new Precision();
                    // The result list must hold exactly one shape for a merge; any other count is
                    // discarded and the next shape is tried.
                    this[i].MethodB1(polygonalShape, contenitoreLivello2, settings);
                    if (contenitoreLivello2.Count == 1)
                    {
                        this[i] = contenitoreLivello2[0];
                        contenitoreLivello2.Clear();
                        flag = true;
                    }
                    else
                    {
                        contenitoreLivello2.Clear();
                        i++;
                    }
                }
                if (!flag)
                {
                    contenitoreLivello.Add(polygonalShape);
                }
            }
            // Shapes that merged with nothing are collected apart so they are not retried, then
            // put back at the end.
            AddRange(contenitoreLivello);
        }

        /// <summary>
        /// Merges overlapping shapes in rounds, admitting larger shapes each round; the settings
        /// mode is restored on exit.
        /// </summary>
        public void ApplyOffset(Precision settings)
        {
            Precision.EnumA c = settings.Mode;
            if (settings.Mode == Precision.EnumA.Level1)
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i].NudgeFromBounds();
                }
                settings.Mode = Precision.EnumA.Level0;
            }
            else if (settings.Mode == Precision.EnumA.Level3)
            {
                for (int j = 0; j < Count; j++)
                {
                    this[j].MethodA1(settings);
                }
                settings.Mode = Precision.EnumA.Level4;
            }
            ContenitoreLivello contenitoreLivello = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello2 = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello3 = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello4 = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello5 = new ContenitoreLivello();
            // An empty list gives -1 and a zero minimum is replaced by 10, so the threshold grows
            // from a positive base.
            int num = GetMinLevel();
            if (num == 0)
            {
                num = 10;
            }
            contenitoreLivello3.AddRange(this);
            Clear();
            do
            {
                // The segment limit triples each round, e.g. 10, 30, 90, so every shape is
                // eventually admitted and the loop ends.
                num *= 3;
                // Shapes held back last round because they overlap a larger pending shape are
                // retried now.
                AddRange(contenitoreLivello2);
                contenitoreLivello2.Clear();
                while (contenitoreLivello3.Count > 0)
                {
                    PolygonalShape shape = contenitoreLivello3[contenitoreLivello3.Count - 1];
                    contenitoreLivello3.RemoveAt(contenitoreLivello3.Count - 1);
                    if (shape.CountSegments() > num)
                    {
                        contenitoreLivello5.Add(shape);
                    }
                    else
                    {
                        Add(shape);
                    }
                }
                contenitoreLivello3.AddRange(contenitoreLivello5);
                contenitoreLivello5.Clear();
                while (Count > 0)
                {
                    PolygonalShape shape2 = this[Count - 1];
                    RemoveAt(Count - 1);
                    bool flag = false;
                    int i = 0;
                    while (i < Count && !flag)
                    {
                        this[i].MethodB1(shape2, contenitoreLivello4, settings);
                        if (contenitoreLivello4.Count == 1)
                        {
                            PolygonalShape shape3 = contenitoreLivello4[contenitoreLivello4.Count - 1];
                            contenitoreLivello4.RemoveAt(contenitoreLivello4.Count - 1);
                            // A merged result over the limit goes back to the pending set so it is
                            // merged again in a later round.
                            if (shape3.CountSegments() > num)
                            {
                                RemoveAt(i);
                                contenitoreLivello3.Add(shape3);
                            }
                            else
                            {
                                this[i] = shape3;
                                i++;
                            }
                            flag = true;
                        }
                        else
                        {
                            // More than one result shape is not a merge; the settings are notified
                            // before the results are dropped.
                            if (contenitoreLivello4.Count != 0)
                            {
                                settings.MethodD();
                            }
                            contenitoreLivello4.Clear();
                            i++;
                        }
                    }
                    if (!flag)
                    {
                        bool flag2 = false;
                        for (int j = 0; j < contenitoreLivello3.Count; j++)
                        {
                            // An unmerged shape whose envelope test against a pending shape passes
                            // is kept for the next round instead of being finalised.
                            if (shape2.GetExternPolygon().GetEnvelope().Intersects(contenitoreLivello3[j].GetExternPolygon().GetEnvelope()))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                        if (flag2)
                        {
                            contenitoreLivello2.Add(shape2);
                        }
                        else
                        {
                            contenitoreLivello.Add(shape2);
                        }
                    }
                }
            } while (contenitoreLivello3.Count != 0);

            AddRange(contenitoreLivello);
            contenitoreLivello.Clear();
            settings.Mode = c;
        }

        /// <summary>
        /// Empties the other list, adding only the shapes that could not be merged into this one.
        /// </summary>
        public void MergeUnique(ContenitoreLivello other)
        {
            ContenitoreLivello contenitoreLivello = new ContenitoreLivello();
            while (other.Count > 0)
            {
                PolygonalShape shape = other[other.Count - 1];
                other.RemoveAt(other.Count - 1);
                if (!TryAbsorb(shape))
                {
                    contenitoreLivello.Add(shape);
                }
            }
            AddRange(contenitoreLivello);
        }

        public void DistributeProfiles(List<PolygonalShape> shapes)
        {
            AddRange(shapes);
            shapes.Clear();
        }

        /// <summary>
        /// Places each non-empty profile into the first shape, from the end, that contains its
        /// first segment point; index 0 is never tested and takes all others.
        /// </summary>
        public void DistributeProfiles(List<OffsetProfilo2D> profiles)
        {
            // With no shapes the profiles are left untouched.
            if (Count != 0)
            {
                while (profiles.Count > 0)
                {
                    OffsetProfilo2D offsetProfilo2D = profiles[profiles.Count - 1];
                    profiles.RemoveAt(profiles.Count - 1);
                    if (offsetProfilo2D.GetListaLineaArco().Count > 0)
                    {
                        int num = Count - 1;
                        bool flag = false;
                        while (num > 0 && !flag)
                        {
                            if (this[num].MethodA1(offsetProfilo2D.GetListaLineaArco()[0].GetFirstPoint()))
                            {
                                this[num].MethodA1(offsetProfilo2D);
                                flag = true;
                            }
                            num--;
                        }
                        if (!flag)
                        {
                            this[0].MethodA1(offsetProfilo2D);
                        }
                    }
                }
            }
        }

        public void AddIfNew(PolygonalShape shape)
        {
            if (!TryAbsorb(shape))
            {
                Add(shape);
            }
        }

        /// <summary>
        /// Returns -1 for an empty list.
        /// </summary>
        public int GetMinLevel()
        {
            int num = -1;
            for (int i = 0; i < Count; i++)
            {
                int num2 = this[i].CountSegments();
                if (num < 0 || num2 < num)
                {
                    num = num2;
                }
            }
            return num;
        }

        public void AddProfiles(List<OffsetProfilo2D> profiles)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                PolygonalShape shape = new PolygonalShape();
                shape.MethodB1(profiles[i]);
                Add(shape);
            }
            profiles.Clear();
        }

        /// <summary>
        /// Tries to merge the shape into any existing shape; a successful merge is re-added
        /// recursively, since the result may now overlap other shapes.
        /// </summary>
        public bool TryAbsorb(PolygonalShape shape)
        {
            ContenitoreLivello contenitoreLivello = new ContenitoreLivello();
            ContenitoreLivello contenitoreLivello2 = new ContenitoreLivello();
            Precision settings = new Precision();
            // Stops at the first merge; shapes already popped and not merged are put back
            // afterwards.
            while (Count > 0 && shape != null)
            {
                PolygonalShape current = this[Count - 1];
                RemoveAt(Count - 1);
                current.MethodB1(shape, contenitoreLivello2, settings);
                if (contenitoreLivello2.Count == 1)
                {
                    shape = null;
                    current = null;
                    AddIfNew(contenitoreLivello2[0]);
                    contenitoreLivello2.Clear();
                }
                else
                {
                    contenitoreLivello2.Clear();
                    contenitoreLivello.Add(current);
                }
            }
            AddRange(contenitoreLivello);
            contenitoreLivello.Clear();
            return shape == null;
        }

        public int GetTotalWeight()
        {
            int num = 0;
            for (int i = 0; i < Count; i++)
            {
                num += this[i].CountSegments();
            }
            return num;
        }

        ~ContenitoreLivello()
        {
        }
    }
}
