namespace OffsetPath
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Funzioni geometriche di supporto per il calcolo degli offset.
    /// </summary>
    public static class OffsetGeometry
    {
        #region Campi privati statici

        /// <summary>
        /// Distanza minima (raggio minimo e passo minimo di suddivisione degli archi).
        /// </summary>
        private static double minimumDistance = 0.1;

        /// <summary>
        /// Tolleranza numerica assoluta nei confronti fra valori (per esempio il test di parallelismo).
        /// </summary>
        private static double numericTolerance = GeometryConstants.RelativeTolerance;

        /// <summary>
        /// Tolleranza sulle distanze: due punti più vicini di essa contano come coincidenti.
        /// </summary>
        private static double distanceTolerance = 0.0001;

        #endregion

        /// <summary>
        /// Recupera la tolleranza sulle distanze.
        /// </summary>
        /// <returns>Tolleranza.</returns>
        public static double GetDistanceTolerance()
        {
            return distanceTolerance;
        }

        /// <summary>
        /// Restituisce vero se il profilo è orientato in senso orario (area con segno negativa).
        /// </summary>
        /// <param name="profile">Elenco linee.</param>
        /// <returns>
        ///   <c>true</c> se l'orientamento è orario, <c>false</c> altrimenti.
        /// </returns>
        public static bool IsClockwise(SegmentChain profile)
        {
            // A negative signed area means clockwise; zero area counts as counterclockwise.
            return GetSignedArea(profile) < 0d;
        }

        /// <summary>
        /// Imposta la tolleranza sulle distanze.
        /// </summary>
        /// <param name="limit">Tolleranza (se ne usa il valore assoluto).</param>
        public static void SetDistanceTolerance(double limit)
        {
            // Both limits are stored as absolute values, so a negative argument sets the same
            // tolerance.
            distanceTolerance = Math.Abs(limit);
        }

        /// <summary>
        /// Restituisce l'intersezione fra le semirette delle due linee (da Start lungo Direction).
        /// </summary>
        /// <param name="first">Linea 1.</param>
        /// <param name="second">Linea 2.</param>
        /// <returns>
        /// Il punto di intersezione, o null se non c'è.
        /// </returns>
        public static PuntoDueD IntersectRays(Linea first, Linea second)
        {
            return IntersectRays(first.Start, first.Direction, second.Start, second.Direction);
        }

        /// <summary>
        /// Restituisce la distanza fra una linea e un punto.
        /// </summary>
        /// <param name="line">Linea.</param>
        /// <param name="point">Punto.</param>
        /// <returns>
        /// La distanza dalla retta per Start lungo Direction; 0 se la direzione è nulla.
        /// </returns>
        public static double DistanceToLine(Linea line, PuntoDueD point)
        {
            // The numerator is the cross product of the direction and the start-to-point offset;
            // dividing by the direction length gives the perpendicular distance.
            var numerator = Math.Abs(line.Direction.X * (line.Start.Y - point.Y) - line.Direction.Y * (line.Start.X - point.X));
            var denominator = Math.Sqrt(line.Direction.X * line.Direction.X + line.Direction.Y * line.Direction.Y);
            var distance = numerator / denominator;

            // A zero-length direction gives NaN or Infinity here, and 0 is returned instead.
            if (!double.IsInfinity(distance) && !double.IsNaN(distance))
            {
                return distance;
            }

            return 0d;
        }

        /// <summary>
        /// Imposta il punto finale della linea o dell'arco.
        /// </summary>
        /// <param name="segment">Linea o arco.</param>
        /// <param name="endPoint">Punto finale.</param>
        /// <returns>
        /// Vero se il punto è stato impostato; falso se nessun arco dello stesso raggio passa per la nuova corda (l'arco resta invariato).
        /// </returns>
        /// <exception cref="ArgumentException">Argomento non corretto.</exception>
        public static bool SetEndPoint(BaseLineaArco segment, PuntoDueD endPoint)
        {
            var line = segment as Linea;
            if (line != null)
            {
                line.SetEndPoint(endPoint);
                return true;
            }

            var arc = segment as Arco;
            if (arc == null)
            {
                throw new ArgumentException(StringLookup.bj(21688131));
            }

            // The arc is rebuilt from a new chord with the same radius and reversed flag. The side
            // of the centre relative to the chord keeps the bulge on the same side.
            var centro = arc.GetCenter();
            var chord = new Linea(arc.GetFirstPoint(), endPoint);
            var newArc = new Arco(chord, arc.Radius, chord.IsClockwise(centro), arc.IsReversed);
            // If no arc of this radius fits the new chord, the original arc is left unchanged and
            // false is returned.
            if (!newArc.RadiusFitsChord())
            {
                return false;
            }

            arc.CopyFrom(newArc);
            return true;
        }

        /// <summary>
        /// Taglia le forme del contenitore con i profili indicati, sostituendole con le forme risultanti.
        /// </summary>
        /// <param name="container">Contenitore delle forme.</param>
        /// <param name="profiles">Profili di taglio.</param>
        public static void CutShapes(ContenitoreLivello container, List<OffsetProfilo2D> profiles)
        {
            // When a shape is cut, it is replaced in place by its results. i is stepped back so
            // the first result is tested again against the remaining profiles.
            for (var i = 0; i < container.Count && profiles.Count > 0; i++)
            {
                var shape = container[i];
                for (var j = 0; j < profiles.Count; j++)
                {
                    var results = new List<PolygonalShape>();
                    if (CutShape(shape, profiles[j], results) && results.Count > 0)
                    {
                        // Each profile is used by at most one successful cut and is then removed
                        // from the list.
                        profiles.RemoveAt(j);
                        j--;
                        // Inserting the results in reverse at i + 1 keeps them in their original
                        // order. For results r0 and r1, the container ends up holding r0 then r1
                        // where the shape was.
                        for (var k = results.Count - 1; k >= 0; k--)
                        {
                            container.Insert(i + 1, results[k]);
                        }

                        container.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restituisce la bisettrice (non normalizzata) di due vettori.
        /// </summary>
        /// <param name="first">Vettore 1.</param>
        /// <param name="second">Vettore 2</param>
        /// <returns>Vettore risultato.</returns>
        public static PuntoIncrementale Bisector(PuntoIncrementale first, PuntoIncrementale second)
        {
            // Each vector is scaled by the other's length, so both get equal weight. For (2,0) and
            // (0,3), the result is (6,4), along the angle bisector.
            var firstLength = first.Length();
            var secondLength = second.Length();
            return new PuntoIncrementale(firstLength * second.X + secondLength * first.X, firstLength * second.Y + secondLength * first.Y);
        }

        /// <summary>
        /// Calcola l'intersezione tra due linee e la scrive in <paramref name="result" />.
        /// </summary>
        /// <param name="first">Linea 1.</param>
        /// <param name="second">Linea 2.</param>
        /// <param name="result">Output punto intersezione.</param>
        /// <returns>
        /// Vero se le rette si intersecano; altrimenti <paramref name="result" /> resta invariato.
        /// </returns>
        public static bool TryIntersectLines(Linea first, Linea second, PuntoDueD result)
        {
            if (!TryIntersectLines(first, second, out double x, out double y))
            {
                return false;
            }

            result.Set(x, y);
            return true;
        }

        /// <summary>
        /// Restituisce vero se il punto <paramref name="point" /> si trova a sinistra della linea <paramref name="line" />, se la flag <paramref name="includeOnLine" /> è vera include un punto che si trova sulla linea come fosse a sinistra.
        /// </summary>
        /// <param name="line">Linea di riferimento (la sinistra è rispetto a Direction).</param>
        /// <param name="point">Punto da verificare.</param>
        /// <param name="includeOnLine">Vero per contare come a sinistra un punto sulla linea.</param>
        /// <returns>
        ///   <c>true</c> se il punto è a sinistra della linea, <c>false</c> altrimenti.
        /// </returns>
        public static bool IsOnLeft(Linea line, PuntoDueD point, bool includeOnLine = false)
        {
            // This is the cross product of the direction with the start-to-point offset, written
            // so that a positive value counts as left.
            var side = line.Direction.X * (point.Y - line.Start.Y) - line.Direction.Y * (point.X - line.Start.X);
            if (includeOnLine)
            {
                return side >= 0d;
            }

            return side > 0d;
        }

        /// <summary>
        /// Applica un offset <paramref name="offset" /> ad una linea o un arco considerando <paramref name="inner" /> come offset interno se true .
        /// </summary>
        /// <param name="segment">Linea o Arco.</param>
        /// <param name="inner">True se interno.</param>
        /// <param name="offset">Offset.</param>
        /// <returns>Esito operazione.</returns>
        /// <exception cref="ArgumentException">Argomento non corretto.</exception>
        public static bool OffsetSegment(BaseLineaArco segment, bool inner, double offset)
        {
            Linea line = segment as Linea;
            PuntoIncrementale shift;
            if (line != null)
            {
                // For a line, the shift vector is the direction turned 90°: counterclockwise for
                // inner, clockwise for outer. It is then scaled to the offset length.
                shift = new PuntoIncrementale(line.Direction);
                if (inner)
                {
                    shift.RotateCounterClockwise();
                }
                else
                {
                    shift.RotateClockwise();
                }

                shift.SetLength(offset);
                line.Translate(shift);
                return true;
            }

            var arc = segment as Arco;
            if (arc == null)
            {
                throw new ArgumentException(StringLookup.bj(21688131));
            }

            var centro = arc.GetCenter();
            var radius = arc.Radius;
            var startVector = new PuntoIncrementale(centro, arc.GetFirstPoint());
            var endVector = new PuntoIncrementale(centro, arc.GetLastPoint());
            // The radius grows when inner matches a non-reversed arc, and shrinks otherwise. For
            // example, radius 5 and offset 1 give 6 or 4.
            if (inner == !arc.IsReversed)
            {
                radius += offset;
            }
            else
            {
                radius -= offset;
            }

            // An offset radius below the minimum distance (default 0.1) makes the offset fail, and
            // the arc is left unchanged.
            if (radius < GetMinimumDistance())
            {
                return false;
            }

            startVector.SetLength(radius);
            endVector.SetLength(radius);
            var startPoint = new PuntoDueD(centro);
            startPoint.Translate(startVector);
            var endPoint = new PuntoDueD(centro);
            endPoint.Translate(endVector);
            // The radius is raised to at least half the chord so the arc can still pass through
            // both endpoints.
            radius = Math.Max(radius, startPoint.DistanceTo(endPoint) / 2d);
            arc.SetFromPoints(startPoint, endPoint, radius, arc.IsClockwise, arc.IsReversed);
            return true;
        }

        /// <summary>
        /// Taglia <paramref name="shape" /> con <paramref name="profile" />, inserendo il risultato in <paramref name="results" /> (restituisce un valore se il taglio è avvenuto).
        /// </summary>
        /// <param name="shape">Forma poligonale.</param>
        /// <param name="profile">Profilo di taglio.</param>
        /// <param name="results">Forme risultanti.</param>
        /// <returns>Esito operazione.</returns>
        public static bool CutShape(PolygonalShape shape, OffsetProfilo2D profile, List<PolygonalShape> results)
        {
            results.Clear();
            if (profile.GetListaLineaArco().Count == 0)
            {
                return false;
            }

            // The cut goes ahead only if the outer polygon meets the profile (IntersectsProfile) or
            // contains the profile's first point.
            if (!shape.GetExternPolygon().IntersectsProfile(profile) && !shape.GetExternPolygon().ContainsPoint(profile.GetListaLineaArco()[0].GetFirstPoint()))
            {
                return false;
            }

            var cutter = new PolygonalShape(profile);
            var options = new Precision { Mode = Precision.Strategy.Level2 };
            shape.CombineShape(cutter, results, false, true, options);
            return true;
        }

        /// <summary>
        /// Suddivide l'arco <paramref name="arc" /> in al più <paramref name="count" /> archi, aggiungendoli a <paramref name="output" />.
        /// </summary>
        /// <param name="arc"><see cref="Arco" />.</param>
        /// <param name="count">Numero segmenti.</param>
        /// <param name="output">Lista segmenti.</param>
        public static void SplitArc(Arco arc, int count, List<BaseLineaArco> output)
        {
            // A count of 0 or 1 produces one copy of the arc rather than splitting it.
            if (count <= 1)
            {
                output.Add(arc.Copy());
                return;
            }

            double sweep;
            var center = arc.GetCenter();
            var startPoint = arc.GetFirstPoint();
            var endPoint = arc.GetLastPoint();
            var startVector = new PuntoIncrementale(center, startPoint);
            var endVector = new PuntoIncrementale(center, endPoint);
            if (arc.IsReversed)
            {
                // Reversed arcs measure their sweep the other way round, as 2π minus the clockwise
                // angle.
                sweep = startVector.CounterClockwiseAngleTo(endVector);
            }
            else
            {
                sweep = startVector.AngleTo(endVector);
            }

            var step = sweep / count;
            // The angular step is at least minimumDistance / radius, so no sub-arc is shorter than
            // the minimum distance. With radius 10 and the default 0.1, the minimum step is 0.01
            // rad.
            double minimumStep = GetMinimumDistance() / arc.Radius;
            step = Math.Max(step, minimumStep);
            var points = new List<PuntoDueD>();
            var direction = new PuntoIncrementale(startVector);
            var angle = step;
            // Stopping one minimum step before the end avoids a split point right at the end
            // point, which would leave a near-empty last arc.
            while (angle < sweep - minimumStep)
            {
                if (arc.IsReversed)
                {
                    direction.Rotate(step);
                }
                else
                {
                    direction.RotateClockwise(step);
                }

                var point = new PuntoDueD(center);
                point.Translate(direction);
                points.Add(point);
                angle += step;
            }

            arc.Split(points, output);
        }

        /// <summary>
        /// Calcola l'intersezione tra due rette (false se non c'è).
        /// </summary>
        /// <param name="first">Linea 1.</param>
        /// <param name="second">Linea 2.</param>
        /// <param name="x">Coordinata x del punto.</param>
        /// <param name="y">Coordinata y del punto.</param>
        /// <returns>
        /// Vero se le rette si intersecano; altrimenti <paramref name="x" /> e <paramref name="y" /> valgono 0.
        /// </returns>
        public static bool TryIntersectLines(Linea first, Linea second, out double x, out double y)
        {
            var x1 = first.Start.X;
            var y1 = first.Start.Y;
            var x2 = x1 + first.Direction.X;
            var y2 = y1 + first.Direction.Y;
            var x3 = second.Start.X;
            var y3 = second.Start.Y;
            var x4 = x3 + second.Direction.X;
            var y4 = y3 + second.Direction.Y;
            var numerator = (x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3);
            var denominator = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
            // Nearly parallel lines, within GetNumericTolerance(), count as having no intersection,
            // and the outputs are zeroed.
            if (Math.Abs(denominator) <= GetNumericTolerance())
            {
                x = 0d;
                y = 0d;
                return false;
            }

            // numerator becomes the parameter along the first line, and the point is start plus
            // that parameter times the direction.
            numerator /= denominator;
            if (double.IsInfinity(numerator) || double.IsNaN(numerator))
            {
                x = 0d;
                y = 0d;
                return false;
            }

            x = x1 + numerator * first.Direction.X;
            y = y1 + numerator * first.Direction.Y;
            if (!double.IsInfinity(x) && !double.IsNaN(x) && !double.IsInfinity(y) && !double.IsNaN(y))
            {
                return true;
            }

            x = 0d;
            y = 0d;
            return false;
        }

        /// <summary>
        /// Suddivide ricorsivamente il profilo nei punti di autointersezione, smistando i profili risultanti in base all'orientamento.
        /// </summary>
        /// <param name="profile">Lista segmenti linea/arco.</param>
        /// <param name="clockwise">Orientamento cercato (true se orario).</param>
        /// <param name="matching">Profili con l'orientamento cercato.</param>
        /// <param name="others">Profili con l'orientamento opposto.</param>
        /// <exception cref="InvalidOperationException">Operazione non valida.</exception>
        public static void SplitAtSelfIntersections(SegmentChain profile, bool clockwise, ChainList matching, ChainList others)
        {
            var points = new List<PuntoDueD>();
            var firstIndexes = new List<int>();
            var secondIndexes = new List<int>();
            profile.FindSelfIntersections(points, firstIndexes, secondIndexes);
            // With no self-intersection, the profile goes to one of the two lists by its
            // orientation. Otherwise it is split at the first crossing, and each part is processed
            // again recursively.
            if (points.Count == 0)
            {
                if (clockwise == IsClockwise(profile))
                {
                    matching.Add(profile);
                    return;
                }

                others.Add(profile);
                return;
            }

            var parts = new ChainList();
            SplitAtIntersection(profile, points[0], firstIndexes[0], secondIndexes[0], parts);
            foreach (SegmentChain part in parts)
            {
                SplitAtSelfIntersections(part, clockwise, matching, others);
            }
        }

        /// <summary>
        /// Restituisce l'intersezione fra due semirette.
        /// </summary>
        /// <param name="firstStart">Punto iniziale semiretta 1.</param>
        /// <param name="firstDirection">Direzione semiretta 1 (di lunghezza qualsiasi).</param>
        /// <param name="secondStart">Punto iniziale semiretta 2.</param>
        /// <param name="secondDirection">Direzione semiretta 2 (di lunghezza qualsiasi).</param>
        /// <returns>
        /// Il punto di intersezione, o null se non c'è.
        /// </returns>
        public static PuntoDueD IntersectRays(PuntoDueD firstStart, PuntoIncrementale firstDirection, PuntoDueD secondStart, PuntoIncrementale secondDirection)
        {
            var x1 = firstStart.X;
            var y1 = firstStart.Y;
            var x2 = x1 + firstDirection.X;
            var y2 = y1 + firstDirection.Y;
            var x3 = secondStart.X;
            var y3 = secondStart.Y;
            var x4 = x3 + secondDirection.X;
            var y4 = y3 + secondDirection.Y;
            var numerator = (x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3);
            var denominator = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
            // For parallel rays, a point is returned only when they lie on the same line. Opposite
            // directions give the midpoint of the starts; the same direction gives the start lying
            // further ahead.
            if (Math.Abs(denominator) <= GetNumericTolerance())
            {
                var between = new PuntoIncrementale(firstStart, secondStart);
                if (Math.Abs(between.Cross(firstDirection)) <= GetNumericTolerance())
                {
                    if (firstDirection.Dot(secondDirection) <= 0d)
                    {
                        return new PuntoDueD((x1 + x3) / 2d, (y1 + y3) / 2d, false);
                    }

                    if (between.Dot(firstDirection) > 0d)
                    {
                        return new PuntoDueD(secondStart);
                    }

                    return new PuntoDueD(firstStart);
                }
            }

            numerator /= denominator;
            // A negative parameter lies behind the first ray's start, and null is returned.
            if (numerator >= 0d && !double.IsInfinity(numerator) && !double.IsNaN(numerator))
            {
                var x = x1 + numerator * firstDirection.X;
                var y = y1 + numerator * firstDirection.Y;
                if (!double.IsInfinity(x) && !double.IsNaN(x) && !double.IsInfinity(y) && !double.IsNaN(y))
                {
                    // The point must also lie ahead of the second start, checked per axis with the
                    // GetNumericTolerance() tolerance.
                    if ((x - x3) * secondDirection.X > -GetNumericTolerance() && (y - y3) * secondDirection.Y > -GetNumericTolerance())
                    {
                        return new PuntoDueD(x, y, false);
                    }

                    return null;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Divide <paramref name="profile" /> nel punto <paramref name="point" />, dove si intersecano i segmenti <paramref name="firstIndex" /> e <paramref name="secondIndex" />, inserendo le due polilinee in <paramref name="result" />.
        /// </summary>
        /// <param name="profile">Lista segmenti linea/arco.</param>
        /// <param name="point">Punto di intersezione.</param>
        /// <param name="firstIndex">Indice primo segmento.</param>
        /// <param name="secondIndex">Indice secondo segmento.</param>
        /// <param name="result">Polilinee risultanti.</param>
        /// <exception cref="ArgumentException">Argomento non valido.</exception>
        public static void SplitAtIntersection(SegmentChain profile, PuntoDueD point, int firstIndex, int secondIndex, ChainList result)
        {
            if (firstIndex == secondIndex || firstIndex < 0 || secondIndex < 0 || firstIndex >= profile.Count || secondIndex >= profile.Count)
            {
                throw new ArgumentException();
            }

            result.Clear();
            var firstPart = new SegmentChain();
            // The first part goes from secondIndex forward, wrapping round, to firstIndex. Its
            // start is moved onto the crossing point and its end is cut there.
            var firstPartIndex = secondIndex;
            while (true)
            {
                if (firstPartIndex >= profile.Count)
                {
                    firstPartIndex = 0;
                }

                if (firstPartIndex == secondIndex)
                {
                    // The boundary segments are copies from Copy(), so trimming them leaves the
                    // input profile untouched. Middle segments are shared, not copied.
                    var startSegment = profile[secondIndex].Copy();
                    SetStartPoint(startSegment, point);
                    firstPart.Add(startSegment);
                }
                else
                {
                    if (firstPartIndex == firstIndex)
                    {
                        var endSegment = profile[firstIndex].Copy();
                        SetEndPoint(endSegment, point);
                        firstPart.Add(endSegment);
                        break;
                    }

                    firstPart.Add(profile[firstPartIndex]);
                }

                firstPartIndex++;
            }

            // Parts with fewer than three segments are dropped as degenerate loops.
            if (firstPart.Count >= 3)
            {
                result.Add(firstPart);
            }

            var secondPart = new SegmentChain();
            var secondPartIndex = firstIndex;
            while (true)
            {
                if (secondPartIndex >= profile.Count)
                {
                    secondPartIndex = 0;
                }

                if (secondPartIndex == firstIndex)
                {
                    var startSegment = profile[firstIndex].Copy();
                    SetStartPoint(startSegment, point);
                    secondPart.Add(startSegment);
                }
                else
                {
                    if (secondPartIndex == secondIndex)
                    {
                        var endSegment = profile[secondIndex].Copy();
                        SetEndPoint(endSegment, point);
                        secondPart.Add(endSegment);
                        break;
                    }

                    secondPart.Add(profile[secondPartIndex]);
                }

                secondPartIndex++;
            }

            if (secondPart.Count >= 3)
            {
                result.Add(secondPart);
            }
        }

        /// <summary>
        /// Recupera la tolleranza numerica assoluta.
        /// </summary>
        /// <returns>Tolleranza.</returns>
        public static double GetNumericTolerance()
        {
            return numericTolerance;
        }

        /// <summary>
        /// Restituisce l'area con segno del profilo, compresi i contributi degli archi.
        /// </summary>
        /// <param name="profile">Lista dei lati.</param>
        /// <returns>
        /// L'area con segno: negativa se il profilo è orario.
        /// </returns>
        public static double GetSignedArea(SegmentChain profile)
        {
            double area = 0d;
            for (var i = 0; i < profile.Count; i++)
            {
                var startPoint = profile[i].GetFirstPoint();
                var endPoint = profile[i].GetLastPoint();
                // This is the shoelace sum over each segment's chord. Arc segments then add their
                // signed segment area on top.
                area += startPoint.X * endPoint.Y - endPoint.X * startPoint.Y;
            }

            area /= 2d;
            for (var j = 0; j < profile.Count; j++)
            {
                if (profile[j] is Arco arc)
                {
                    var segment = new CircularSegment(arc);
                    area += segment.GetSignedArea();
                }
            }

            return area;
        }

        /// <summary>
        /// Imposta la tolleranza numerica assoluta.
        /// </summary>
        /// <param name="limit">Tolleranza (se ne usa il valore assoluto).</param>
        public static void SetNumericTolerance(double limit)
        {
            numericTolerance = Math.Abs(limit);
        }

        /// <summary>
        /// Restituisce l'intersezione tra le due rette (null se non c'è).
        /// </summary>
        /// <param name="first">Linea 1.</param>
        /// <param name="second">Linea 2.</param>
        /// <returns>
        /// Il punto di intersezione, o null se non c'è.
        /// </returns>
        public static PuntoDueD IntersectLines(Linea first, Linea second)
        {
            if (!TryIntersectLines(first, second, out double x, out double y))
            {
                return null;
            }

            // The result takes first.Start.AngleStart for its third argument.
            return new PuntoDueD(x, y, first.Start.AngleStart);
        }

        /// <summary>
        /// Imposta il punto di inizio della linea o dell'arco corrispondente a <paramref name="segment" />.
        /// </summary>
        /// <param name="segment">Linea o Arco.</param>
        /// <param name="startPoint">Punto di inizio.</param>
        /// <returns>True se l'operazione è andata a buon fine.</returns>
        /// <exception cref="ArgumentException">Parametri non validi.</exception>
        public static bool SetStartPoint(BaseLineaArco segment, PuntoDueD startPoint)
        {
            var line = segment as Linea;
            if (line != null)
            {
                line.SetStartPoint(startPoint);
                return true;
            }

            var arc = segment as Arco;
            if (arc == null)
            {
                throw new ArgumentException(StringLookup.bj(21688131));
            }

            var centro = arc.GetCenter();
            var chord = new Linea(startPoint, arc.GetLastPoint());
            var newArc = new Arco(chord, arc.Radius, chord.IsClockwise(centro), arc.IsReversed);
            if (!newArc.RadiusFitsChord())
            {
                return false;
            }

            arc.CopyFrom(newArc);
            return true;
        }

        /// <summary>
        /// Recupera la distanza minima.
        /// </summary>
        /// <returns>Distanza.</returns>
        public static double GetMinimumDistance()
        {
            return minimumDistance;
        }

        /// <summary>
        /// Imposta la distanza minima.
        /// </summary>
        /// <param name="distance">Distanza.</param>
        public static void SetMinimumDistance(double distance)
        {
            minimumDistance = Math.Abs(distance);
        }
    }
}
