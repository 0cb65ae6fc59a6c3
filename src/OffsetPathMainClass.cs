using AnotherPackage;
using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public static class OffsetPathMainClass
    {

        #region elaborare profilo di offset

        /// <summary>Costruisce il profilo rettangolare corrispondente a un riquadro.</summary>
        /// <param name="box">Riquadro di partenza.</param>
        public static Profile BuildRectangle(BoundingBox box)
        { List<PuntoDueD> corners = new List<PuntoDueD>();
            // The four corners are listed in order, so each point shares one coordinate with the
            // next and the edges stay axis-parallel.
            corners.Add(new PuntoDueD(box.GetEndPnt()));
            corners.Add(new PuntoDueD(box.GetStartX(), box.GetEndY(), false));
            corners.Add(new PuntoDueD(box.GetStartPoint()));
            corners.Add(new PuntoDueD(box.GetEndX(), box.GetStartY(), false));
            return new Profile(corners, false);
        }

        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, Dictionary<Linea, IList<Profile>> broken)
        { return Elaborate(profile, offsetDistance, 0, broken); }

        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, ContenitoreLivello result)
        { return Elaborate(profile, offsetDistance, 0, result); }

        public static bool Elaborate(Profile profile, double offsetDistance, ContenitoreLivello result)
        { return Elaborate(profile, offsetDistance, 0, result); }

        public static bool Elaborate(Profile profile, double offsetDistance, Dictionary<Linea, IList<Profile>> broken)
        { return Elaborate(profile, offsetDistance, 0, broken); }
        /// <summary>Calcola il riquadro del profilo, allargato in base alla distanza d'offset e all'angolo.</summary>
        /// <param name="profile">Profilo di partenza.</param>
        /// <param name="offsetDistance">Distanza dell'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        public static BoundingBox GetFrameBounds(Profile profile, double offsetDistance, double angle)
        { OffsetEngine.AggiustaAngolo(ref angle);
            BoundingBox box = new BoundingBox();
            profile.GetBounds(box);
            // Dividing by the sine of half the turn angle widens the margin as corners get
            // sharper. For example, distance 2 and angle = π/2 give 2 / sin(π/4) ≈ 2.83, so the box
            // grows by about 14.1 on each side. A zero sine gives an infinite or NaN size, which
            // BuildFrame turns into a null result.
            double distanzaOff = offsetDistance / Math.Sin(angle / 2);
            // The factor 5 is extra margin so the frame stays clear of the offset contour after
            // chamfered corners are added.
            box.Inflate(distanzaOff * 5);
            return box;
        }

        #endregion

        #region polygon offsetting

        /// <summary>
        /// Tries to merge the shape into one existing level entry, scanning from the end. At the
        /// first entry that yields results, that entry is replaced by the results and the method
        /// returns, so at most one entry changes. If none yields results, the shape is appended
        /// unchanged.
        /// </summary>
        private static void AddShapeToLevel(ContenitoreLivello container, PolygonalShape shape, bool keepThisInside, bool keepOtherInside)
        {
            List<PolygonalShape> results = new List<PolygonalShape>();
            for (int i = container.Count - 1; i >= 0; i--)
            {
                results.Clear();
                // A fresh option object with Level2 mode is used for each attempt.
                Precision precision = new Precision();
                precision.Mode = Precision.Strategy.Level2;
                container[i].CombineShape(shape, results, keepThisInside, keepOtherInside, precision);
                if (results.Count > 0) { container.RemoveAt(i); container.InsertRange(i, results); return; }
            }
            container.Add(shape);
        }

        /// <summary>Offset del profilo con fori: le forme risultato sono aggiunte al contenitore.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, double angle, ContenitoreLivello result)
        {
            if (profile == null || result == null) { throw new ArgumentNullException(); }
            // Zero or negative distances are handled directly as inward offsets of the whole
            // profile with holes. A positive distance offsets the outer border outward and shrinks
            // each hole by the same amount.
            if (offsetDistance <= 0) { return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), angle, false, result); }
            else
            {
                if (!Elaborate(new Profile(profile.GetExternPolygon()), offsetDistance, angle, result)) return false;
                // A hole that fails to offset does not change the return value, so true only
                // reports the outer border.
                for (int i = 0; i < profile.GetHoleCount(); i++)
                    Elaborate(profile.GetHoleAsProfile(i), -offsetDistance, angle, result);

                return true;
            }
        }
        /// <summary>Offset del profilo con fori come bordo spezzato: i pezzi vanno nel dizionario, per segmento d'origine.</summary>
        /// <param name="profilo">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angleChamfer">Angolo per la svolta dell'offset.</param>
        /// <param name="dictionaryRslt">Dizionario come risultato.</param>
        public static bool Elaborate(ProfileWithHoles profilo, double offsetDistance, double angleChamfer, Dictionary<Linea, IList<Profile>> dictionaryRslt)
        {
            if (profilo == null || dictionaryRslt == null)
                throw new ArgumentNullException();

            if (offsetDistance <= 0)
                return OffsetEngine.ElaborateBrokenBorder(profilo, Math.Abs(offsetDistance), angleChamfer, false, dictionaryRslt);

            if (!Elaborate(new Profile(profilo.GetExternPolygon()), offsetDistance, angleChamfer, dictionaryRslt))
                return false;

            for (int i = 0; i < profilo.GetHoleCount(); i++)
                Elaborate(profilo.GetHoleAsProfile(i), -offsetDistance, angleChamfer, dictionaryRslt);

            return true;
        }

        /// <summary>Offset ripetuto del profilo con fori, con angolo 0: un contenitore per livello.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="result">Lista dei contenitori risultato.</param>
        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, int numberOffset, IList<ContenitoreLivello> result)
        { return Elaborate(profile, offsetDistance, numberOffset, 0, result); }
        /// <summary>Offset del profilo: le forme risultato sono aggiunte al contenitore.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, double angle, ContenitoreLivello result)
        {
            if (profile == null || result == null) { throw new ArgumentNullException(); }
            // Only strictly negative distances take the direct path. Zero still goes through the
            // frame, unlike the ProfileWithHoles overloads, where zero is handled directly.
            if (offsetDistance < 0) { return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), angle, result); }
            ProfileWithHoles frame = BuildFrame(profile, offsetDistance, angle);
            if (frame == null) { return false; }
            return OffsetEngine.Offset(frame, Math.Abs(offsetDistance), angle, true, result);
        }
        /// <summary>Offset del profilo come bordo spezzato: i pezzi vanno nel dizionario, per segmento d'origine.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        /// <param name="broken">Dizionario risultato.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, double angle, Dictionary<Linea, IList<Profile>> broken)
        {
            if (profile == null || broken == null)
                throw new ArgumentNullException();

            if (offsetDistance < 0)
                return OffsetEngine.ElaborateBrokenBorder(profile, Math.Abs(offsetDistance), angle, broken);

            ProfileWithHoles frame = BuildFrame(profile, offsetDistance, angle);

            if (frame == null)
                return false;

            return OffsetEngine.ElaborateBrokenBorder(frame, Math.Abs(offsetDistance), angle, true, broken);
        }
        /// <summary>Offset ripetuto del profilo, con angolo 0: un contenitore per livello.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="result">Lista dei contenitori risultato.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, int numberOffset, IList<ContenitoreLivello> result)
        { return Elaborate(profile, offsetDistance, numberOffset, 0, result); }

        /// <summary>Offset del profilo con fori, con angolo 0, verso forme, bordo spezzato e percorsi d'interruzione.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        /// <param name="broken">Dizionario risultato.</param>
        /// <param name="interruptions">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        { return Elaborate(profile, offsetDistance, 0, result, broken, interruptions); }
        /// <summary>Offset ripetuto del profilo con fori: la lista è svuotata e riceve un contenitore per livello.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="angleToChamfer">Angolo per la svolta dell'offset.</param>
        /// <param name="resultPathContainer">Lista dei contenitori di livello risultato.</param>
        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, int numberOffset, double angleToChamfer, IList<ContenitoreLivello> resultPathContainer)
        {
            if (profile == null || resultPathContainer == null) { throw new ArgumentNullException(); }
            // The list is cleared before any branch runs, so a failed call leaves it empty or
            // partly filled.
            resultPathContainer.Clear();
            if (offsetDistance <= 0) { return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), numberOffset, angleToChamfer, resultPathContainer); }
            // A non-positive count is raised to one only for outward offsets. The inward branch
            // above receives the value unchanged.
            if (numberOffset <= 0)
                numberOffset = 1;
            if (!Elaborate(new Profile(profile.GetExternPolygon()), offsetDistance, numberOffset, angleToChamfer, resultPathContainer))
                return false;

            // Each hole is offset on its own with the sign flipped, giving one list of levels per
            // hole.
            List<List<ContenitoreLivello>> levelsPerHole = new List<List<ContenitoreLivello>>();
            for (int i = 0; i < profile.GetHoleCount(); i++)
            {
                List<ContenitoreLivello> holeLevels = new List<ContenitoreLivello>();
                Elaborate(profile.GetHoleAsProfile(i), -offsetDistance, numberOffset, angleToChamfer, holeLevels);
                levelsPerHole.Add(holeLevels);
            }

            // Level i of every hole is merged into level i of the outer result. Hole levels beyond
            // the outer level count are dropped, and a hole with fewer levels adds nothing at
            // deeper levels.
            for (int i = 0; i < resultPathContainer.Count; i++)
            {
                ContenitoreLivello level = resultPathContainer[i];
                foreach (List<ContenitoreLivello> holeLevels in levelsPerHole)
                    if (holeLevels.Count > i)
                    {
                        ContenitoreLivello holeLevel = holeLevels[i];
                        foreach (PolygonalShape shape in holeLevel)
                            AddShapeToLevel(level, shape, false, true);
                    }
            }

            return true;
        }
        /// <summary>Offset del profilo, con angolo 0, verso forme, bordo spezzato e percorsi d'interruzione.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        /// <param name="broken">Dizionario risultato</param>
        /// <param name="interruptions">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        { return Elaborate(profile, offsetDistance, 0, result, broken, interruptions); }

        /// <summary>Offset ripetuto del profilo: un contenitore per livello.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="angleToChamfer">Angolo per la svolta dell'offset.</param>
        /// <param name="resultPathContainer">Lista dei contenitori di livello risultato.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, int numberOffset, double angleToChamfer, IList<ContenitoreLivello> resultPathContainer)
        {
            if (profile == null || resultPathContainer == null) { throw new ArgumentNullException(); }
            if (offsetDistance < 0) { resultPathContainer.Clear(); return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), numberOffset, angleToChamfer, resultPathContainer); }
            // Outward levels never run out, so a non-positive count is raised to one, as for the
            // profile with holes.
            if (numberOffset <= 0)
                numberOffset = 1;
            // The frame is inflated for the total distance of all repetitions, so the last offset
            // still fits inside it.
            ProfileWithHoles frame = BuildFrame(profile, offsetDistance * numberOffset, angleToChamfer);
            if (frame == null) { return false; }
            List<ContenitoreLivello> frameLevels = new List<ContenitoreLivello>();
            if (!OffsetEngine.Offset(frame, Math.Abs(offsetDistance), numberOffset, angleToChamfer, frameLevels))
                return false;
            resultPathContainer.Clear();
            // The offsets come from the frame, so the wanted outward contours are the holes of
            // each result shape, and the frame's own border is dropped. Shapes without holes are
            // islands, and each is added as a hole to the first rebuilt profile that contains it.
            // An island that no profile contains is lost.
            for (int i = 0; i < frameLevels.Count; i++)
            {
                ContenitoreLivello frameLevel = frameLevels[i]; ContenitoreLivello level = new ContenitoreLivello();
                foreach (PolygonalShape shape in frameLevel)
                {
                    for (int j = 0; j < shape.GetHoleCount(); j++)
                    {
                        ProfileWithHoles rebuilt = new ProfileWithHoles(shape.GetHolesProfileAt(j));
                        level.Add(rebuilt);
                    }
                }

                foreach (PolygonalShape shape in frameLevel)
                    if (shape.GetHoleCount() == 0)
                    {
                        foreach (ProfileWithHoles rebuilt in level)
                            if (rebuilt.ContainsShape(shape))
                            {
                                rebuilt.AddHole(new Profile(shape.GetExternPolygon()));
                                break;
                            }
                    }

                resultPathContainer.Add(level);
            }

            return true;
        }
        /// <summary>Offset del profilo con fori verso forme, bordo spezzato e percorsi d'interruzione; i risultati null sono saltati.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        /// <param name="broken">Dizionario risultato.</param>
        /// <param name="interruptions">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(ProfileWithHoles profile, double offsetDistance, double angle, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        {
            // Any of the three outputs may be null as long as at least one is given.
            if (profile == null || (result == null && broken == null && interruptions == null)) { throw new ArgumentNullException(); }
            if (offsetDistance <= 0) { return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), angle, false, result, broken, interruptions); }
            else
            {
                if (!Elaborate(new Profile(profile.GetExternPolygon()), offsetDistance, angle, result, broken, interruptions)) { return false; }
                // Hole offsets are collected apart, then merged into result with AddShapeToLevel,
                // so they cut into the outer shapes instead of being listed beside them. When result
                // is null, holes still write into broken and interruptions.
                ContenitoreLivello holeShapes = (result != null) ? new ContenitoreLivello() : null;
                for (int i = 0; i < profile.GetHoleCount(); i++)
                    Elaborate(profile.GetHoleAsProfile(i), -offsetDistance, angle, holeShapes, broken, interruptions);

                if (result != null)
                    foreach (PolygonalShape shape in holeShapes)
                        AddShapeToLevel(result, shape, false, true);

                return true;
            }
        }
        /// <summary>Offset del profilo verso forme, bordo spezzato e percorsi d'interruzione; i risultati null sono saltati.</summary>
        /// <param name="profile">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="angle">Angolo per la svolta dell'offset.</param>
        /// <param name="result">Contenitore dei percorsi risultato.</param>
        /// <param name="broken">Dizionario risultato</param>
        /// <param name="interruptions">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(Profile profile, double offsetDistance, double angle, ContenitoreLivello result, Dictionary<Linea, IList<Profile>> broken, ContenitoreLivello interruptions)
        {
            if (profile == null || (result == null && broken == null && interruptions == null))
                throw new ArgumentNullException();

            if (offsetDistance < 0)
                return OffsetEngine.Offset(profile, Math.Abs(offsetDistance), angle, result, broken, interruptions);
            ProfileWithHoles frame = BuildFrame(profile, offsetDistance, angle);

            if (frame == null) { return false; }

            // The frame offset goes to a scratch container, because its shapes must be rebuilt
            // before they reach result. broken and interruptions receive output directly.
            ContenitoreLivello frameShapes = (result != null) ? new ContenitoreLivello() : null;
            
            if (!OffsetEngine.Offset(frame, Math.Abs(offsetDistance), angle, true, frameShapes, broken, interruptions))
                return false;
            
            // This rebuilds the result the same way as the repeated-offset overload: holes of the
            // frame offsets become outer profiles, and hole-free shapes become holes of the first
            // profile containing them.
            if (result != null)
            {
                result.Clear();
                foreach (PolygonalShape shape in frameShapes)
                {
                    for (int j = 0; j < shape.GetHoleCount(); j++)
                    {
                        ProfileWithHoles rebuilt = new ProfileWithHoles(shape.GetHolesProfileAt(j));
                        result.Add(rebuilt);
                    }
                }
                foreach (PolygonalShape shape in frameShapes)
                    if (shape.GetHoleCount() == 0)
                    {
                        foreach (ProfileWithHoles rebuilt in result)
                            if (rebuilt.ContainsShape(shape))
                            {
                                rebuilt.AddHole(new Profile(shape.GetExternPolygon()));
                                break;
                            }
                    }
            }

            return true;
        }

        /// <summary>
        /// Builds a profile whose outer border is the inflated bounding rectangle and whose only
        /// hole is profile. An outward offset of profile then becomes an inward offset of this frame.
        /// Returns null when the inflated box has a NaN or infinite size.
        /// </summary>
        public static ProfileWithHoles BuildFrame(Profile profile, double distance, double angle)
        {
            BoundingBox box = GetFrameBounds(profile, distance, angle);
            if (double.IsNaN(box.Width()) || double.IsInfinity(box.Width()) || double.IsNaN(box.Height()) || double.IsInfinity(box.Height())) { return null; }

            ProfileWithHoles frame = new ProfileWithHoles(BuildRectangle(box));
            frame.AddHole(profile);

            return frame;
        }
        #endregion

       
    }
}
