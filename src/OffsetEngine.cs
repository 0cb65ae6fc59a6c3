using System;
using System.Collections.Generic;
using OffsetPath;

namespace AnotherPackage
{
    /// <summary>
    /// Motore dell'offset: le distanze arrivano >= 0 e vanno verso l'interno (il materiale si
    /// riduce); l'offset verso l'esterno arriva come offset interno di una cornice (isFrame).
    /// </summary>
    public static class OffsetEngine
    {
        /// <summary>Porta l'angolo in [0, pi]: valore assoluto, al più pi.</summary>
        public static void AggiustaAngolo(ref double angle)
        {
            angle = Math.Min(Math.Abs(angle), GeometryConstants.HalfTurn);
        }

        public static bool Offset(ProfileWithHoles profile, double distance, double angle, bool isFrame, ContenitoreLivello result)
        {
            return Elaborate(Contours(profile), distance, angle, isFrame, result, null, null);
        }

        public static bool Offset(Profile profile, double distance, double angle, ContenitoreLivello result)
        {
            return Elaborate(new List<OffsetProfilo2D> { profile }, distance, angle, false, result, null, null);
        }

        public static bool Offset(ProfileWithHoles profile, double distance, int numberOffset, double angle, IList<ContenitoreLivello> result)
        {
            return Elaborate(Contours(profile), distance, numberOffset, angle, result);
        }

        public static bool Offset(Profile profile, double distance, int numberOffset, double angle, IList<ContenitoreLivello> result)
        {
            return Elaborate(new List<OffsetProfilo2D> { profile }, distance, numberOffset, angle, result);
        }

        public static bool ElaborateBrokenBorder(ProfileWithHoles profile, double distance, double angle, bool isFrame, Dictionary<Linea, IList<Profile>> result)
        {
            return Elaborate(Contours(profile), distance, angle, isFrame, null, result, null);
        }

        public static bool ElaborateBrokenBorder(Profile profile, double distance, double angle, Dictionary<Linea, IList<Profile>> result)
        {
            return Elaborate(new List<OffsetProfilo2D> { profile }, distance, angle, false, null, result, null);
        }

        public static bool Offset(ProfileWithHoles profile, double distance, double angle, bool isFrame, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        {
            return Elaborate(Contours(profile), distance, angle, isFrame, result, broken, interruptions);
        }

        public static bool Offset(Profile profile, double distance, double angle, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        {
            return Elaborate(new List<OffsetProfilo2D> { profile }, distance, angle, false, result, broken, interruptions);
        }

        /// <summary>Il contorno esterno seguito dai fori.</summary>
        private static List<OffsetProfilo2D> Contours(ProfileWithHoles profile)
        {
            List<OffsetProfilo2D> contours = new List<OffsetProfilo2D> { profile.GetExternPolygon() };
            for (int i = 0; i < profile.GetHoleCount(); i++)
            {
                contours.Add(profile.GetHolesProfileAt(i));
            }
            return contours;
        }

        /// <summary>
        /// Livelli: il livello k è l'offset di k*distance; con numberOffset &lt;= 0 si prosegue fino a
        /// un livello vuoto, che non viene aggiunto.
        /// </summary>
        private static bool Elaborate(List<OffsetProfilo2D> contours, double distance, int numberOffset, double angle, IList<ContenitoreLivello> result)
        {
            if (contours[0].GetListaLineaArco().Count == 0)
            {
                return false;
            }
            // A zero step would never empty a level.
            if (numberOffset <= 0 && distance == 0.0)
            {
                numberOffset = 1;
            }
            for (int k = 1; numberOffset <= 0 || k <= numberOffset; k++)
            {
                ContenitoreLivello level = new ContenitoreLivello();
                Elaborate(contours, k * Math.Abs(distance), angle, false, level, null, null);
                if (numberOffset <= 0 && level.Count == 0)
                {
                    break;
                }
                result.Add(level);
            }
            return true;
        }

        /// <summary>
        /// Il calcolo: ogni contorno (l'esterno antiorario, i fori orari, materiale a sinistra) è
        /// spostato a sinistra di distance e gli angoli raccordati; i contorni grezzi sono divisi
        /// dove si incrociano o si toccano, tra loro e ciascuno con sé, i pezzi più vicini di
        /// distance ai contorni sono scartati e il resto riunito in anelli: gli antiorari sono le
        /// forme, gli orari i fori della forma più piccola che li contiene. Gli anelli scartati sono
        /// i percorsi d'interruzione; i pezzi del bordo della cornice (isFrame) non vanno in uscita
        /// che come forma.
        /// </summary>
        private static bool Elaborate(List<OffsetProfilo2D> contours, double distance, double angle, bool isFrame, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        {
            // A frame with no profile inside has nothing to offset.
            if (contours[0].GetListaLineaArco().Count == 0 || (isFrame && contours.FindLastIndex(c => c.GetListaLineaArco().Count > 0) == 0))
            {
                return false;
            }
            AggiustaAngolo(ref angle);
            distance = Math.Abs(distance);
            List<Linea> keys = new List<Linea>();
            List<BaseLineaArco> raw = new List<BaseLineaArco>();
            List<int> rawTags = new List<int>();
            int frameKeys = 0;
            SegmentChain offsets = new SegmentChain();
            SegmentChain sources = new SegmentChain();
            List<int> ends = new List<int>();
            for (int c = 0; c < contours.Count; c++)
            {
                SegmentChain source = contours[c].GetListaLineaArco();
                List<int> tags = new List<int>();
                for (int i = 0; i < source.Count; i++)
                {
                    Arco arc = source[i] as Arco;
                    keys.Add(arc != null ? arc.GetLinea() : (Linea)source[i]);
                    tags.Add(keys.Count - 1);
                }
                if (c == 0 && isFrame)
                {
                    frameKeys = keys.Count;
                }
                SegmentChain loop = new SegmentChain();
                loop.CopyFrom(source);
                // The outline runs counterclockwise and the holes clockwise, so the material is
                // always on the left and the offset always goes left.
                if (OffsetGeometry.IsClockwise(loop) != (c > 0))
                {
                    loop.ReverseDirection();
                    tags.Reverse();
                }
                offsets.AddRange(OffsetLoop(loop, tags, distance, angle, raw, rawTags));
                sources.AddRange(source);
                ends.Add(offsets.Count);
            }
            ChainList kept = new ChainList();
            List<ChainList> dropped = new List<ChainList>();
            SplitLoops(offsets, ends, sources, distance, kept, dropped);
            ContenitoreLivello shapes = new ContenitoreLivello();
            List<OffsetProfilo2D> holes = new List<OffsetProfilo2D>();
            List<OffsetProfilo2D> lost = new List<OffsetProfilo2D>();
            for (int i = 0; i < kept.Count; i++)
            {
                bool tiny = Math.Abs(OffsetGeometry.GetSignedArea(kept[i])) <= OffsetGeometry.GetDistanceTolerance();
                bool clockwise = OffsetGeometry.IsClockwise(kept[i]);
                OffsetProfilo2D loop = ToProfile(kept[i]);
                if (tiny)
                {
                    lost.Add(loop);
                }
                else if (clockwise)
                {
                    holes.Add(loop);
                }
                else
                {
                    shapes.Add(new PolygonalShape(loop));
                }
            }
            // Each hole goes into the smallest shape around it; one in no shape is dropped.
            foreach (OffsetProfilo2D hole in holes)
            {
                PuntoDueD point = Midpoint(hole.GetListaLineaArco()[0]);
                PolygonalShape around = null;
                double smallest = double.MaxValue;
                foreach (PolygonalShape shape in shapes)
                {
                    double area = Math.Abs(OffsetGeometry.GetSignedArea(shape.GetExternPolygon().GetListaLineaArco()));
                    if (area < smallest && shape.GetExternPolygon().ContainsPoint(point))
                    {
                        around = shape;
                        smallest = area;
                    }
                }
                if (around != null)
                {
                    around.AddHole(hole);
                }
                else
                {
                    lost.Add(hole);
                }
            }
            if (interruptions != null)
            {
                for (int c = isFrame ? 1 : 0; c < dropped.Count; c++)
                {
                    for (int i = 0; i < dropped[c].Count; i++)
                    {
                        interruptions.Add(new ProfileWithHoles(ToProfile(dropped[c][i])));
                    }
                }
                for (int i = 0; i < lost.Count && !isFrame; i++)
                {
                    interruptions.Add(new ProfileWithHoles(lost[i]));
                }
            }
            if (result != null)
            {
                for (int s = 0; s < shapes.Count; s++)
                {
                    result.Add(new ProfileWithHoles(shapes[s]));
                }
            }
            if (broken != null)
            {
                BreakBorder(shapes, keys, frameKeys, raw, rawTags, Math.Max(OffsetGeometry.GetDistanceTolerance(), distance * 1e-3), broken);
            }
            return true;
        }

        /// <summary>Profilo che prende i segmenti dell'anello (che resta vuoto).</summary>
        private static OffsetProfilo2D ToProfile(SegmentChain loop)
        {
            OffsetProfilo2D profile = new OffsetProfilo2D();
            profile.SetListaLineaArco(loop);
            return profile;
        }

        /// <summary>
        /// Contorno grezzo: ogni segmento spostato a sinistra di distance (un arco che sparisce, o
        /// un offset inghiottito dal vicino, è saltato e i vicini girano attorno ai suoi estremi),
        /// unito al successivo; raw e rawTags
        /// ricevono i pezzi con il loro segmento d'origine.
        /// </summary>
        private static SegmentChain OffsetLoop(SegmentChain loop, List<int> tags, double distance, double angle, List<BaseLineaArco> raw, List<int> rawTags)
        {
            List<int> index = new List<int>();
            List<BaseLineaArco> offset = new List<BaseLineaArco>();
            for (int i = 0; i < loop.Count; i++)
            {
                BaseLineaArco segment = loop[i].Copy();
                if (OffsetGeometry.OffsetSegment(segment, true, distance) || (segment = OffsetSmallArc(loop[i], distance)) != null)
                {
                    offset.Add(segment);
                    index.Add(i);
                }
            }
            // An offset swallowed by its neighbour at a joint where the two overlap is dropped, and
            // the neighbours go round its vertices as round an arc too small to offset.
            for (int k = 0; offset.Count > 2 && k < offset.Count; k++)
            {
                int next = (k + 1) % offset.Count;
                int drop = IsSwallowed(offset[k], offset[next], offset[next], loop[index[k]], distance) ? next : IsSwallowed(offset[k], offset[next], offset[k], loop[index[next]], distance) ? k : -1;
                if (drop >= 0)
                {
                    // The pair that the removal makes is tried next.
                    offset.RemoveAt(drop);
                    index.RemoveAt(drop);
                    k = Math.Max(-1, drop - 2);
                }
            }
            SegmentChain result = new SegmentChain();
            List<List<BaseLineaArco>> joins = new List<List<BaseLineaArco>>();
            List<bool> lastToNext = new List<bool>();
            for (int k = 0; k < offset.Count; k++)
            {
                int next = (k + 1) % offset.Count;
                // The vertex at the end of segment k, then those of the segments skipped after it.
                List<PuntoDueD> vertices = new List<PuntoDueD> { loop[index[k]].GetLastPoint() };
                for (int j = (index[k] + 1) % loop.Count; j != index[next]; j = (j + 1) % loop.Count)
                {
                    vertices.Add(loop[j].GetLastPoint());
                }
                bool toNext;
                joins.Add(JoinOffsets(offset[k], offset[next], vertices, distance, angle, out toNext));
                lastToNext.Add(toNext);
            }
            for (int k = 0; k < offset.Count; k++)
            {
                result.Add(offset[k]);
                raw.Add(offset[k]);
                rawTags.Add(tags[index[k]]);
                for (int j = 0; j < joins[k].Count; j++)
                {
                    result.Add(joins[k][j]);
                    raw.Add(joins[k][j]);
                    // Only a tangent extension of the next segment belongs to that segment; the
                    // rest of a join (chamfer included) belongs to the segment before it.
                    bool last = j == joins[k].Count - 1 && lastToNext[k];
                    rawTags.Add(tags[index[last ? (k + 1) % offset.Count : k]]);
                }
            }
            return result;
        }

        /// <summary>
        /// Unisce il segmento spostato first al successivo second (vertici tra i due: uno, o più se
        /// dei segmenti sono saltati):
        /// se si incrociano sono tagliati sull'incrocio; se si separano l'angolo fuori dal materiale
        /// decide tra spigolo vivo (prolungati fino all'incrocio) e smusso perpendicolare alla
        /// bisettrice a distance dal vertice. Restituisce i segmenti da inserire tra i due.
        /// </summary>
        private static List<BaseLineaArco> JoinOffsets(BaseLineaArco first, BaseLineaArco second, List<PuntoDueD> vertices, double distance, double angle, out bool lastToSecond)
        {
            List<BaseLineaArco> join = new List<BaseLineaArco>();
            lastToSecond = false;
            PuntoDueD end = first.GetLastPoint();
            PuntoDueD start = second.GetFirstPoint();
            if (end.DistanceTo(start) <= OffsetGeometry.GetDistanceTolerance())
            {
                OffsetGeometry.SetStartPoint(second, end);
                return join;
            }
            PuntoDueD vertex = vertices[0];
            PuntoIncrementale t1 = GetTangent(first, true);
            PuntoIncrementale t2 = GetTangent(second, false);
            double cross = t1.Cross(t2);
            if (vertices.Count > 1)
            {
                // Across arcs too small to offset, the circles at distance about their vertices
                // bound the material: the ends go round them, each to where it meets the next on
                // the material side, and the loop split cuts away what the offsets overlap.
                PuntoDueD from = end;
                for (int v = 0; v + 1 < vertices.Count; v++)
                {
                    List<PuntoDueD> meet = new List<PuntoDueD>();
                    if (!new Circle(vertices[v], distance).FindCircleIntersections(new Circle(vertices[v + 1], distance), meet))
                    {
                        join.Add(new Linea(from, start));
                        return join;
                    }
                    PuntoDueD side = meet.Count > 1 && new Linea(vertices[v], vertices[v + 1]).IsClockwise(meet[0]) ? meet[1] : meet[0];
                    if (from.DistanceTo(side) > OffsetGeometry.GetDistanceTolerance())
                    {
                        join.Add(ShortArc(from, side, vertices[v], distance));
                        from = side;
                    }
                }
                if (from.DistanceTo(start) > OffsetGeometry.GetDistanceTolerance())
                {
                    join.Add(ShortArc(from, start, vertices[vertices.Count - 1], distance));
                    lastToSecond = true;
                }
                return join;
            }
            if (cross > 0.0)
            {
                // A left turn: the offsets overlap and are cut at their crossing nearest the vertex
                // (an arc may instead be carried along its circle to the crossing); with none, a
                // straight link is left for the loop split to cut away.
                List<PuntoDueD> crossings = new List<PuntoDueD>();
                PuntoDueD crossing = null;
                if (first.FindIntersections(second, crossings))
                {
                    crossings.Sort((p, q) => p.DistanceTo(vertex).CompareTo(q.DistanceTo(vertex)));
                    crossing = crossings[0];
                }
                else if (!(first is Linea && second is Linea))
                {
                    crossing = CarrierCrossing(first, second, new PuntoDueD((end.X + start.X) / 2.0, (end.Y + start.Y) / 2.0));
                }
                if (crossing != null && TryMoveEnd(first, crossing, true))
                {
                    if (!TryMoveEnd(second, crossing, false))
                    {
                        join.Add(new Linea(crossing, start));
                    }
                    return join;
                }
                join.Add(new Linea(end, start));
                return join;
            }
            Linea tangent1 = new Linea(end, t1);
            Linea tangent2 = new Linea(start, t2);
            double corner = GeometryConstants.HalfTurn - t1.AngleBetween(t2);
            PuntoDueD p1;
            PuntoDueD p2;
            PuntoDueD q1;
            PuntoDueD q2;
            if (corner >= angle)
            {
                p1 = OffsetGeometry.IntersectLines(tangent1, tangent2);
                p2 = p1;
                q1 = p1 == null ? null : CarrierCrossing(first, second, p1);
                q2 = q1;
            }
            else
            {
                PuntoIncrementale n1 = new PuntoIncrementale(t1);
                n1.RotateCounterClockwise();
                PuntoIncrementale n2 = new PuntoIncrementale(t2);
                n2.RotateCounterClockwise();
                PuntoIncrementale bisector = OffsetGeometry.Bisector(n1, n2);
                bisector.SetLength(distance);
                Linea chamfer = new Linea(vertex.Add(bisector), bisector);
                chamfer.Direction.RotateCounterClockwise();
                p1 = OffsetGeometry.IntersectLines(tangent1, chamfer);
                p2 = OffsetGeometry.IntersectLines(tangent2, chamfer);
                q1 = p1 == null ? null : CarrierCrossing(first, chamfer, p1);
                q2 = p2 == null ? null : CarrierCrossing(chamfer, second, p2);
            }
            if (p1 == null || p2 == null || new PuntoIncrementale(end, p1).Dot(t1) < 0.0 || new PuntoIncrementale(p2, start).Dot(t2) < 0.0)
            {
                join.Add(new Linea(end, start));
                return join;
            }
            // Lines and circles are followed to the corner (the crossing of their carriers nearest
            // the crossing of the tangents); where that fails, the tangents are.
            if (q1 != null && q2 != null && TryMoveEnd(first, q1, true))
            {
                if (q1 != q2)
                {
                    join.Add(new Linea(q1, q2));
                }
                if (!TryMoveEnd(second, q2, false))
                {
                    join.Add(new Linea(q2, start));
                    lastToSecond = true;
                }
                return join;
            }
            if (first is Linea)
            {
                OffsetGeometry.SetEndPoint(first, p1);
            }
            else
            {
                join.Add(new Linea(end, p1));
            }
            if (p1 != p2)
            {
                join.Add(new Linea(p1, p2));
            }
            if (second is Linea)
            {
                OffsetGeometry.SetStartPoint(second, p2);
            }
            else
            {
                join.Add(new Linea(p2, start));
                lastToSecond = true;
            }
            return join;
        }

        /// <summary>
        /// L'offset di un arco che si stringe a un raggio sopra zero ma sotto il minimo che
        /// OffsetGeometry sposta (OffsetGeometry.GetMinimumDistance); null se l'offset sparisce o la sua corda è nulla.
        /// </summary>
        private static BaseLineaArco OffsetSmallArc(BaseLineaArco segment, double distance)
        {
            Arco arc = segment as Arco;
            // To the left a reversed arc closes towards its centre.
            if (arc == null || !arc.IsReversed || arc.Radius <= distance)
            {
                return null;
            }
            PuntoDueD centre = arc.GetCenter();
            PuntoIncrementale start = new PuntoIncrementale(centre, arc.GetFirstPoint());
            PuntoIncrementale end = new PuntoIncrementale(centre, arc.GetLastPoint());
            start.SetLength(arc.Radius - distance);
            end.SetLength(arc.Radius - distance);
            PuntoDueD first = centre.Add(start);
            PuntoDueD last = centre.Add(end);
            double chord = first.DistanceTo(last);
            return chord > OffsetGeometry.GetDistanceTolerance() ? new Arco(first, last, Math.Max(arc.Radius - distance, chord / 2.0), arc.IsClockwise, arc.IsReversed) : null;
        }

        /// <summary>
        /// Vero se, dove first e second si sovrappongono (svolta a sinistra) senza incrociarsi,
        /// swallowed (uno dei due) ha il punto medio e l'estremo lontano dal giunto più vicini di
        /// distance a source, il segmento d'origine dell'altro.
        /// </summary>
        private static bool IsSwallowed(BaseLineaArco first, BaseLineaArco second, BaseLineaArco swallowed, BaseLineaArco source, double distance)
        {
            double limit = distance - OffsetGeometry.GetDistanceTolerance();
            PuntoDueD far = swallowed == second ? second.GetLastPoint() : first.GetFirstPoint();
            return first.GetLastPoint().DistanceTo(second.GetFirstPoint()) > OffsetGeometry.GetDistanceTolerance() && GetTangent(first, true).Cross(GetTangent(second, false)) > 0.0
                && !first.FindIntersections(second, new List<PuntoDueD>()) && source.DistanceTo(far) < limit && source.DistanceTo(Midpoint(swallowed)) < limit;
        }

        /// <summary>L'arco breve da start a end attorno a centre, di raggio radius.</summary>
        private static Arco ShortArc(PuntoDueD start, PuntoDueD end, PuntoDueD centre, double radius)
        {
            PuntoIncrementale middle = PuntoIncrementale.Add(new PuntoIncrementale(centre, start), new PuntoIncrementale(centre, end));
            middle.SetLength(radius);
            Arco arc = new Arco();
            arc.SetThroughPoint(new Linea(start, end), centre.Add(middle));
            return arc;
        }

        /// <summary>
        /// L'incrocio delle rette o dei cerchi interi che portano i due segmenti più vicino a near;
        /// null se non si incontrano.
        /// </summary>
        private static PuntoDueD CarrierCrossing(BaseLineaArco first, BaseLineaArco second, PuntoDueD near)
        {
            Linea line1 = first as Linea;
            Linea line2 = second as Linea;
            if (line1 != null && line2 != null)
            {
                return OffsetGeometry.IntersectLines(line1, line2);
            }
            Arco arc1 = first as Arco;
            Arco arc2 = second as Arco;
            List<PuntoDueD> points = new List<PuntoDueD>();
            if (arc1 != null && arc2 != null)
            {
                new Circle(arc1.GetCenter(), arc1.Radius).FindCircleIntersections(new Circle(arc2.GetCenter(), arc2.Radius), points);
            }
            else
            {
                Arco arc = arc1 ?? arc2;
                Linea line = new Linea(line1 ?? line2);
                // Stretched about its middle well past the circle, so the whole line is tried.
                line.Scale((arc.Radius + line.Start.DistanceTo(arc.GetCenter())) * 4.0 / Math.Max(line.GetLength(), OffsetGeometry.GetDistanceTolerance()) + 2.0);
                new Circle(arc.GetCenter(), arc.Radius).FindLineIntersections(line, points);
            }
            PuntoDueD nearest = null;
            foreach (PuntoDueD point in points)
            {
                if (nearest == null || point.DistanceTo(near) < nearest.DistanceTo(near))
                {
                    nearest = point;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Porta la fine (atEnd) o l'inizio del segmento sul punto; per un arco solo se non diventa
        /// l'arco lungo che gira dall'altra parte (il punto cade prima dell'altro estremo).
        /// </summary>
        private static bool TryMoveEnd(BaseLineaArco segment, PuntoDueD point, bool atEnd)
        {
            Arco arc = segment as Arco;
            Arco before = arc != null ? new Arco(arc) : null;
            PuntoDueD moved = atEnd ? segment.GetLastPoint() : segment.GetFirstPoint();
            if (!(atEnd ? OffsetGeometry.SetEndPoint(segment, point) : OffsetGeometry.SetStartPoint(segment, point)))
            {
                return false;
            }
            if (arc != null && arc.GetLength() > before.GetLength() + 2.0 * moved.DistanceTo(point))
            {
                arc.CopyFrom(before);
                return false;
            }
            return true;
        }

        /// <summary>Versore tangente (nel verso di percorrenza) alla fine o all'inizio del segmento.</summary>
        private static PuntoIncrementale GetTangent(BaseLineaArco segment, bool atEnd)
        {
            PuntoIncrementale tangent;
            Arco arc = segment as Arco;
            if (arc == null)
            {
                tangent = new PuntoIncrementale(((Linea)segment).Direction);
            }
            else
            {
                tangent = new PuntoIncrementale(arc.GetCenter(), atEnd ? arc.GetLastPoint() : arc.GetFirstPoint());
                // A reversed arc turns counterclockwise about its centre.
                if (arc.IsReversed)
                {
                    tangent.RotateCounterClockwise();
                }
                else
                {
                    tangent.RotateClockwise();
                }
            }
            tangent.SetLength(1.0);
            return tangent;
        }

        /// <summary>
        /// Divide i contorni grezzi (in loops uno dopo l'altro, ends dà dove finisce ciascuno) in
        /// tutti i punti in cui si incrociano (non nei giunti tra segmenti vicini) o un estremo tocca
        /// un altro segmento, come dove comincia o finisce una sovrapposizione; i pezzi più vicini di
        /// distance ai contorni (sources) sono riuniti, testa con coda, negli anelli di dropped (una
        /// lista per contorno), gli altri in kept. Di due pezzi che coincidono resta uno se vanno
        /// nello stesso verso, nessuno se vanno in versi opposti.
        /// </summary>
        private static void SplitLoops(SegmentChain loops, List<int> ends, SegmentChain sources, double distance, ChainList kept, List<ChainList> dropped)
        {
            if (loops.Count == 0)
            {
                return;
            }
            double tolerance = OffsetGeometry.GetDistanceTolerance();
            int[] next = new int[loops.Count];
            int[] owner = new int[loops.Count];
            for (int c = 0, begin = 0; c < ends.Count; begin = ends[c++])
            {
                for (int k = begin; k < ends[c]; k++)
                {
                    next[k] = k + 1 < ends[c] ? k + 1 : begin;
                    owner[k] = c;
                }
            }
            List<PuntoDueD> points = new List<PuntoDueD>();
            List<int> first = new List<int>();
            List<int> second = new List<int>();
            loops.FindSelfIntersections(points, first, second);
            // A crossing at the joint of two neighbours is no cut.
            for (int k = points.Count - 1; k >= 0; k--)
            {
                int a = first[k];
                int b = second[k];
                if ((next[a] == b && points[k].DistanceTo(loops[a].GetLastPoint()) <= tolerance) || (next[b] == a && points[k].DistanceTo(loops[b].GetLastPoint()) <= tolerance))
                {
                    points.RemoveAt(k);
                    first.RemoveAt(k);
                    second.RemoveAt(k);
                }
            }
            // An end that touches another segment, as where an overlap starts or ends, is a cut.
            SegmentIndex index = new SegmentIndex(loops, 0.0);
            for (int k = 0; k < loops.Count; k++)
            {
                List<int> touched = new List<int>();
                index.Near(loops[k].GetLastPoint(), tolerance, touched);
                foreach (int j in touched)
                {
                    if (j != k && j != next[k])
                    {
                        points.Add(loops[k].GetLastPoint());
                        first.Add(k);
                        second.Add(j);
                    }
                }
            }
            List<ChainList> pieces = new List<ChainList>();
            int count = 0;
            for (int c = 0, begin = 0; c < ends.Count; begin = ends[c++])
            {
                SegmentChain own = new SegmentChain();
                own.AddRange(loops.GetRange(begin, ends[c] - begin));
                PointList cuts = new PointList();
                List<int> segments = new List<int>();
                for (int k = 0; k < points.Count; k++)
                {
                    for (int side = 0; side < 2; side++)
                    {
                        int j = side == 0 ? first[k] : second[k];
                        if (owner[j] == c)
                        {
                            cuts.AddCopy(points[k]);
                            segments.Add(j - begin);
                        }
                    }
                }
                pieces.Add(new ChainList());
                if (cuts.Count == 0)
                {
                    pieces[c].Add(own);
                }
                else
                {
                    // The pieces between cuts, taken alternately by the two calls.
                    OffsetProfilo2D profile = new OffsetProfilo2D();
                    profile.SetListaLineaArco(own);
                    PointList copy = new PointList();
                    copy.AppendCopies(cuts);
                    profile.SplitAndKeep(cuts, new List<int>(segments), pieces[c], true, true);
                    profile.SplitAndKeep(copy, new List<int>(segments), pieces[c], true, false);
                }
                count += pieces[c].Count;
            }
            SegmentIndex near = new SegmentIndex(sources, distance);
            ChainList far = new ChainList();
            for (int c = 0; c < pieces.Count; c++)
            {
                ChainList close = new ChainList();
                foreach (SegmentChain piece in pieces[c])
                {
                    // A cut at an end leaves a piece of no length.
                    piece.RemoveAll(s => s.GetFirstPoint().DistanceTo(s.GetLastPoint()) <= tolerance);
                    if (piece.Count > 0)
                    {
                        (PassesNear(piece, near, distance, Math.Max(3, 64 / count)) ? close : far).Add(piece);
                    }
                }
                dropped.Add(new ChainList());
                LinkPieces(close, dropped[c]);
            }
            // Of coincident pieces, opposite ones cancel and of same-way ones one stays.
            bool[] gone = new bool[far.Count];
            for (int i = 0; i < far.Count; i++)
            {
                for (int j = i + 1; j < far.Count && !gone[i]; j++)
                {
                    int sense = gone[j] ? 0 : CoincidenceSense(far[i], far[j]);
                    if (sense != 0)
                    {
                        gone[j] = true;
                        gone[i] = sense < 0;
                    }
                }
            }
            for (int i = far.Count - 1; i >= 0; i--)
            {
                if (gone[i])
                {
                    far.RemoveAt(i);
                }
            }
            LinkPieces(far, kept);
        }

        /// <summary>
        /// 1 se i due pezzi coincidono nello stesso verso, -1 se in verso opposto, 0 se no (estremi
        /// uguali e il punto medio del primo segmento di a su b).
        /// </summary>
        private static int CoincidenceSense(SegmentChain a, SegmentChain b)
        {
            double tolerance = OffsetGeometry.GetDistanceTolerance();
            PuntoDueD start = a[0].GetFirstPoint();
            PuntoDueD end = a[a.Count - 1].GetLastPoint();
            int sense = start.DistanceTo(b[0].GetFirstPoint()) <= tolerance && end.DistanceTo(b[b.Count - 1].GetLastPoint()) <= tolerance ? 1 : start.DistanceTo(b[b.Count - 1].GetLastPoint()) <= tolerance && end.DistanceTo(b[0].GetFirstPoint()) <= tolerance ? -1 : 0;
            PuntoDueD middle = Midpoint(a[0]);
            return sense != 0 && b.Exists(s => s.DistanceTo(middle) <= tolerance) ? sense : 0;
        }

        /// <summary>
        /// Unisce i pezzi testa con coda (cercando gli inizi in ordine di X); dove più pezzi
        /// proseguono, quello che svolta di più a sinistra, che tiene il materiale a sinistra. Gli
        /// anelli che si chiudono vanno in loops.
        /// </summary>
        private static void LinkPieces(ChainList pieces, ChainList loops)
        {
            double tolerance = OffsetGeometry.GetDistanceTolerance();
            int count = pieces.Count;
            PuntoDueD[] starts = new PuntoDueD[count];
            int[] order = new int[count];
            double[] xs = new double[count];
            for (int i = 0; i < count; i++)
            {
                starts[i] = pieces[i][0].GetFirstPoint();
                order[i] = i;
                xs[i] = starts[i].X;
            }
            Array.Sort(xs, order);
            bool[] used = new bool[count];
            for (int p = 0; p < count; p++)
            {
                if (used[p])
                {
                    continue;
                }
                used[p] = true;
                SegmentChain chain = pieces[p];
                PuntoDueD tail = chain[chain.Count - 1].GetLastPoint();
                while (tail.DistanceTo(starts[p]) > tolerance)
                {
                    int low = Array.BinarySearch(xs, tail.X - tolerance);
                    low = low < 0 ? ~low : low;
                    while (low > 0 && xs[low - 1] >= tail.X - tolerance)
                    {
                        low--;
                    }
                    int next = -1;
                    double best = double.MinValue;
                    PuntoIncrementale arriving = GetTangent(chain[chain.Count - 1], true);
                    for (int i = low; i < count && xs[i] <= tail.X + tolerance; i++)
                    {
                        if (!used[order[i]] && starts[order[i]].DistanceTo(tail) <= tolerance)
                        {
                            PuntoIncrementale leaving = GetTangent(pieces[order[i]][0], false);
                            double turn = Math.Atan2(arriving.Cross(leaving), arriving.Dot(leaving));
                            if (turn > best)
                            {
                                best = turn;
                                next = order[i];
                            }
                        }
                    }
                    if (next < 0)
                    {
                        chain = null;
                        break;
                    }
                    used[next] = true;
                    chain.AggiungiElementiLineaArco(pieces[next]);
                    tail = chain[chain.Count - 1].GetLastPoint();
                }
                if (chain != null)
                {
                    loops.Add(chain);
                }
            }
            pieces.Clear();
        }

        /// <summary>
        /// Vero se il pezzo passa più vicino di distance al contorno (segments), provato nell'inizio
        /// e nel punto medio di almeno samples suoi segmenti (o di tutti, se meno), a passo fisso.
        /// </summary>
        private static bool PassesNear(SegmentChain loop, SegmentIndex segments, double distance, int samples)
        {
            double limit = distance - OffsetGeometry.GetDistanceTolerance();
            int step = Math.Max(1, loop.Count / samples);
            for (int i = step / 2; i < loop.Count; i += step)
            {
                if (segments.Near(loop[i].GetFirstPoint(), limit, null) || segments.Near(Midpoint(loop[i]), limit, null))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Dei segmenti in una griglia di celle (lato un quarto della distanza, almeno 1/256
        /// dell'ingombro), per cercare quelli vicini a un punto cella per cella, dalle più vicine.
        /// </summary>
        private sealed class SegmentIndex
        {
            private readonly SegmentChain segments;
            private readonly BoundingBox[] boxes;
            private readonly BoundingBox bounds;
            private readonly double size;
            private readonly int columns;
            private readonly int rows;
            private readonly List<int>[] cells;

            public SegmentIndex(SegmentChain segments, double distance)
            {
                this.segments = segments;
                this.boxes = new BoundingBox[this.segments.Count];
                for (int j = 0; j < this.segments.Count; j++)
                {
                    this.boxes[j] = new BoundingBox();
                    this.segments[j].GetBounds(this.boxes[j]);
                    if (j == 0)
                    {
                        this.bounds = new BoundingBox(this.boxes[0]);
                    }
                    this.bounds.ExpandTo(this.boxes[j]);
                }
                this.size = Math.Max(distance / 4.0, Math.Max(this.bounds.Width(), this.bounds.Height()) / 256.0);
                this.size = this.size > 0.0 ? this.size : 1.0;
                this.columns = (int)(this.bounds.Width() / this.size) + 1;
                this.rows = (int)(this.bounds.Height() / this.size) + 1;
                this.cells = new List<int>[this.columns * this.rows];
                for (int j = 0; j < this.segments.Count; j++)
                {
                    for (int x = this.Column(this.boxes[j].GetEndX()); x <= this.Column(this.boxes[j].GetStartX()); x++)
                    {
                        for (int y = this.Row(this.boxes[j].GetStartY()); y <= this.Row(this.boxes[j].GetEndY()); y++)
                        {
                            List<int> cell = this.cells[y * this.columns + x] ?? (this.cells[y * this.columns + x] = new List<int>());
                            cell.Add(j);
                        }
                    }
                }
            }

            private int Column(double x)
            {
                return Math.Min(this.columns - 1, Math.Max(0, (int)Math.Floor((x - this.bounds.GetEndX()) / this.size)));
            }

            private int Row(double y)
            {
                return Math.Min(this.rows - 1, Math.Max(0, (int)Math.Floor((y - this.bounds.GetStartY()) / this.size)));
            }

            /// <summary>Vero se un segmento passa più vicino di limit al punto; found, se c'è, li riceve tutti.</summary>
            public bool Near(PuntoDueD point, double limit, List<int> found)
            {
                if (this.segments.Count == 0 || this.bounds.DistanceTo(point) >= limit)
                {
                    return false;
                }
                int px = (int)Math.Floor((point.X - this.bounds.GetEndX()) / this.size);
                int py = (int)Math.Floor((point.Y - this.bounds.GetStartY()) / this.size);
                // Ring r holds the cells r steps away; beyond (r - 1) cells nothing is nearer.
                for (int r = 0; (r - 1) * this.size < limit; r++)
                {
                    for (int dx = -r; dx <= r; dx++)
                    {
                        int step = Math.Abs(dx) == r ? 1 : 2 * r;
                        for (int dy = -r; dy <= r; dy += Math.Max(1, step))
                        {
                            int x = px + dx;
                            int y = py + dy;
                            if (x < 0 || y < 0 || x >= this.columns || y >= this.rows || this.cells[y * this.columns + x] == null)
                            {
                                continue;
                            }
                            foreach (int j in this.cells[y * this.columns + x])
                            {
                                if (this.boxes[j].DistanceTo(point) < limit && this.segments[j].DistanceTo(point) < limit)
                                {
                                    if (found == null)
                                    {
                                        return true;
                                    }
                                    if (!found.Contains(j))
                                    {
                                        found.Add(j);
                                    }
                                }
                            }
                        }
                    }
                }
                return found != null && found.Count > 0;
            }
        }

        private static PuntoDueD Midpoint(BaseLineaArco segment)
        {
            Arco arc = segment as Arco;
            return arc != null ? arc.PointAt(0.5) : ((Linea)segment).GetMidPoint();
        }

        /// <summary>
        /// Bordo spezzato: ogni contorno delle forme diviso dove cambia il segmento d'origine (il
        /// pezzo grezzo più vicino al punto medio, o uno attorno all'ultimo entro tolerance); chiave il
        /// segmento (la corda per un arco).
        /// I pezzi del bordo esterno della cornice (chiavi sotto frameKeys) sono saltati.
        /// </summary>
        private static void BreakBorder(ContenitoreLivello shapes, List<Linea> keys, int frameKeys, List<BaseLineaArco> raw, List<int> rawTags, double tolerance, Dictionary<Linea, IList<Profile>> broken)
        {
            List<BoundingBox> boxes = new List<BoundingBox>();
            for (int r = 0; r < raw.Count; r++)
            {
                boxes.Add(new BoundingBox());
                raw[r].GetBounds(boxes[r]);
            }
            foreach (PolygonalShape shape in shapes)
            {
                for (int c = -1; c < shape.GetHoleCount(); c++)
                {
                    SegmentChain segments = (c < 0 ? shape.GetExternPolygon() : shape.GetHolesProfileAt(c)).GetListaLineaArco();
                    List<int> tags = new List<int>();
                    int last = 0;
                    for (int i = 0; i < segments.Count; i++)
                    {
                        PuntoDueD middle = Midpoint(segments[i]);
                        int found = -1;
                        // Pieces follow the raw contour, so the last match and its neighbours go first.
                        for (int step = 0; step < 5 && found < 0; step++)
                        {
                            int r = (last + (step % 2 == 0 ? step / 2 : -(step + 1) / 2) + raw.Count) % raw.Count;
                            if (raw[r].DistanceTo(middle) <= tolerance)
                            {
                                found = r;
                            }
                        }
                        double best = double.MaxValue;
                        for (int r = 0; r < raw.Count && found < 0; r++)
                        {
                            if (boxes[r].DistanceTo(middle) < best)
                            {
                                double d = raw[r].DistanceTo(middle);
                                if (d < best)
                                {
                                    best = d;
                                    last = r;
                                }
                            }
                        }
                        last = found < 0 ? last : found;
                        tags.Add(rawTags[last]);
                    }
                    // Start at a change of source, so no piece wraps past the end of the list.
                    int begin = 0;
                    while (begin < tags.Count && tags[begin] == tags[(begin + tags.Count - 1) % tags.Count])
                    {
                        begin++;
                    }
                    begin %= Math.Max(1, tags.Count);
                    SegmentChain piece = new SegmentChain();
                    for (int i = 0; i < tags.Count; i++)
                    {
                        int at = (begin + i) % tags.Count;
                        piece.Add(segments[at]);
                        if (i == tags.Count - 1 || tags[(at + 1) % tags.Count] != tags[at])
                        {
                            if (tags[at] >= frameKeys)
                            {
                                Profile open = new Profile();
                                open.SetListaLineaArco(piece);
                                IList<Profile> list;
                                if (!broken.TryGetValue(keys[tags[at]], out list))
                                {
                                    list = new List<Profile>();
                                    broken.Add(keys[tags[at]], list);
                                }
                                list.Add(open);
                            }
                            piece = new SegmentChain();
                        }
                    }
                }
            }
        }
    }
}
