using AnotherPackage;
using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public static class OffsetPathMainClass
    {

        #region elaborare lato di offset

        /// <summary>Costruisce il lato rettangolare corrispondente a un riquadro.</summary>
        /// <param name="A_0">Riquadro di partenza.</param>
        public static Profile Elaborate(BoundingBox A_0)
        { List<PuntoDueD> l = new List<PuntoDueD>();
            // The four corners are listed in order, so each point shares one coordinate with the
            // next and the edges stay axis-parallel.
            l.Add(new PuntoDueD(A_0.GetEndPnt()));
            l.Add(new PuntoDueD(A_0.GetStartX(), A_0.GetEndY(), false));
            l.Add(new PuntoDueD(A_0.GetStartPoint()));
            l.Add(new PuntoDueD(A_0.GetEndX(), A_0.GetStartY(), false));
            return new Profile(l, false);
        }

        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, Dictionary<Linea, IList<Profile>> A_2)
        { return Elaborate(A_0, offsetDistance, 0, A_2); }

        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, ContenitoreLivello A_2)
        { return Elaborate(A_0, offsetDistance, 0, A_2); }

        public static bool Elaborate(Profile A_0, double offsetDistance, ContenitoreLivello A_2)
        { return Elaborate(A_0, offsetDistance, 0, A_2); }

        public static bool Elaborate(Profile A_0, double offsetDistance, Dictionary<Linea, IList<Profile>> A_2)
        { return Elaborate(A_0, offsetDistance, 0, A_2); }
        /// <summary>Calcola il riquadro del lato, allargato in base alla distanza d'offset e all'angolo.</summary>
        /// <param name="A_0">Lato di partenza.</param>
        /// <param name="offsetDistance">Distanza dell'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        public static BoundingBox Elaborate(Profile A_0, double offsetDistance, double A_2)
        { OffsetEngine.AggiustaAngolo(ref A_2);
            BoundingBox r = new BoundingBox();
            A_0.CopyTo(r);
            double distanzaOff = offsetDistance;
            // Dividing by the sine of half the turn angle widens the margin as corners get
            // sharper. For example, distance 2 and A_2 = π/2 give 2 / sin(π/4) ≈ 2.83, so the box
            // grows by about 14.1 on each side. A zero sine gives an infinite or NaN size, which
            // b() turns into a null result.
            distanzaOff /= Math.Sin(A_2 / 2);
            // The factor 5 is extra margin so the frame stays clear of the offset contour after
            // chamfered corners are added.
            r.Inflate(distanzaOff * 5);
            return r;
        }

        #endregion

        #region polygon offsetting

        /// <summary>
        /// Tries to merge the shape into one existing level entry, scanning from the end. At the
        /// first entry that yields results, that entry is replaced by the results and the method
        /// returns, so at most one entry changes. If none yields results, the shape is appended
        /// unchanged.
        /// </summary>
        private static void AddShapeToLevel(ContenitoreLivello container, PolygonalShape shape, bool firstOption, bool secondOption)
        {
            List<PolygonalShape> results = new List<PolygonalShape>();
            for (int g = container.Count - 1; g >= 0; g--)
            {
                results.Clear();
                // A fresh option object with Level2 mode is used for each attempt.
                Precision h; h = new Precision();
                h.Mode = Precision.EnumA.Level2;
                container[g].MethodA1(shape, results, firstOption, secondOption, h);
                if (results.Count > 0) { container.RemoveAt(g); container.InsertRange(g, results); return; }
            }
            container.Add(shape);
        }

        /// <summary>Offset con più percorsi risultato.</summary>
        /// <param name="A_0">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        /// <param name="A_3">Contenitore dei percorsi risultato.</param>
        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, double A_2, ContenitoreLivello A_3)
        {
            if (A_0 == null || A_3 == null) { throw new ArgumentNullException(); }
            // Zero or negative distances are handled directly as inward offsets of the whole
            // profile with holes. A positive distance offsets the outer border outward and shrinks
            // each hole by the same amount.
            if (offsetDistance <= 0) { return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), A_2, false, A_3); }
            else
            {
                if (!Elaborate(new Profile(A_0.GetExternPolygon()), offsetDistance, A_2, A_3)) return false;
                // A hole that fails to offset does not change the return value, so true only
                // reports the outer border.
                for (int i = 0; i < A_0.holesCount(); i++)
                    Elaborate(A_0.b(i), -offsetDistance, A_2, A_3);

                return true;
            }
        }
        /// <summary>Offset con generazione rotte del perimetro.</summary>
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

            for (int i = 0; i < profilo.holesCount(); i++)
                Elaborate(profilo.b(i), -offsetDistance, angleChamfer, dictionaryRslt);

            return true;
        }

        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="A_3">Lista dei contenitori risultato.</param>
        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, int numberOffset, IList<ContenitoreLivello> A_3)
        { return Elaborate(A_0, offsetDistance, numberOffset, 0, A_3); }
        /// <summary>Offset con più percorsi risultato.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        /// <param name="A_3">Contenitore dei percorsi risultato.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, double A_2, ContenitoreLivello A_3)
        {
            if (A_0 == null || A_3 == null) { throw new ArgumentNullException(); }
            // Only strictly negative distances take the direct path. Zero still goes through the
            // frame, unlike the profile overloads, where zero is handled directly.
            if (offsetDistance < 0) { return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), A_2, A_3); }
            ProfileWithHoles l = b(A_0, offsetDistance, A_2);
            if (l == null) { return false; }
            return OffsetEngine.MethodA(l, Math.Abs(offsetDistance), A_2, true, A_3);
        }
        /// <summary>Offset con generazione rotte del perimetro.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        /// <param name="A_3">Dizionario risultato.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, double A_2, Dictionary<Linea, IList<Profile>> A_3)
        {
            if (A_0 == null || A_3 == null)
                throw new ArgumentNullException();

            if (offsetDistance < 0)
                return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), A_2, A_3);

            ProfileWithHoles l = b(A_0, offsetDistance, A_2);

            if (l == null)
                return false;

            return OffsetEngine.ElaborateBrokenBorder(l, Math.Abs(offsetDistance), A_2, true, A_3);
        }
        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="A_3">Lista dei contenitori risultato.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, int numberOffset, IList<ContenitoreLivello> A_3)
        { return Elaborate(A_0, offsetDistance, numberOffset, 0, A_3); }

        /// <summary>Offset con più percorsi risultato.</summary>
        /// <param name="A_0">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Contenitore dei percorsi risultato.</param>
        /// <param name="A_3">Dizionario risultato.</param>
        /// <param name="A_4">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, ContenitoreLivello A_2, Dictionary<Linea, IList<Profile>> A_3, ContenitoreLivello A_4)
        { return Elaborate(A_0, offsetDistance, 0, A_2, A_3, A_4); }
        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="angleToChamfer">Angolo per la svolta dell'offset.</param>
        /// <param name="resultPathContainer">Lista dei contenitori di livello risultato.</param>
        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, int numberOffset, double angleToChamfer, IList<ContenitoreLivello> resultPathContainer)
        {
            if (A_0 == null || resultPathContainer == null) { throw new ArgumentNullException(); }
            // The list is cleared before any branch runs, so a failed call leaves it empty or
            // partly filled.
            resultPathContainer.Clear();
            if (offsetDistance <= 0) { return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), numberOffset, angleToChamfer, resultPathContainer); }
            // A non-positive count is raised to one only for outward offsets. The inward branch
            // above receives the value unchanged.
            if (numberOffset <= 0)
                numberOffset = 1;
            if (!Elaborate(new Profile(A_0.GetExternPolygon()), offsetDistance, numberOffset, angleToChamfer, resultPathContainer))
                return false;

            // Each hole is offset on its own with the sign flipped, giving one list of levels per
            // hole.
            List<List<ContenitoreLivello>> lisOfListOfCont = new List<List<ContenitoreLivello>>();
            for (int i = 0; i < A_0.holesCount(); i++)
            {
                List<ContenitoreLivello> aux = new List<ContenitoreLivello>();
                Elaborate(A_0.b(i), -offsetDistance, numberOffset, angleToChamfer, aux);
                lisOfListOfCont.Add(aux);
            }

            // Level i of every hole is merged into level i of the outer result. Hole levels beyond
            // the outer level count are dropped, and a hole with fewer levels adds nothing at
            // deeper levels.
            for (int i = 0; i < resultPathContainer.Count; i++)
            {
                ContenitoreLivello cl = resultPathContainer[i];
                foreach (List<ContenitoreLivello> aux in lisOfListOfCont)
                    if (aux.Count > i)
                    {
                        ContenitoreLivello forHoles = aux[i];
                        foreach (PolygonalShape pol in forHoles)
                            AddShapeToLevel(cl, pol, false, true);
                    }
            }

            return true;
        }
        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Contenitore dei percorsi risultato.</param>
        /// <param name="A_3">Dizionario risultato</param>
        /// <param name="A_4">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, ContenitoreLivello A_2, Dictionary<Linea, IList<Profile>> A_3, ContenitoreLivello A_4)
        { return Elaborate(A_0, offsetDistance, 0, A_2, A_3, A_4); }

        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="numberOffset">Numero degli offset.</param>
        /// <param name="angleToChamfer">Angolo per la svolta dell'offset.</param>
        /// <param name="resultPathContainer">Lista dei contenitori di livello risultato.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, int numberOffset, double angleToChamfer, IList<ContenitoreLivello> resultPathContainer)
        {
            if (A_0 == null || resultPathContainer == null) { throw new ArgumentNullException(); }
            if (offsetDistance < 0) { return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), numberOffset, angleToChamfer, resultPathContainer); }
            // The frame is inflated for the total distance of all repetitions, so the last offset
            // still fits inside it.
            ProfileWithHoles cnt = b(A_0, offsetDistance * numberOffset, angleToChamfer);
            if (cnt == null) { return false; }
            List<ContenitoreLivello> lisIntAux = new List<ContenitoreLivello>();
            if (!OffsetEngine.MethodA(cnt, Math.Abs(offsetDistance), numberOffset, angleToChamfer, lisIntAux))
                return false;
            resultPathContainer.Clear();
            // The offsets come from the frame, so the wanted outward contours are the holes of
            // each result shape, and the frame's own border is dropped. Shapes without holes are
            // islands, and each is added as a hole to the first rebuilt profile that contains it.
            // An island that no profile contains is lost.
            for (int i = 0; i < lisIntAux.Count; i++)
            {
                ContenitoreLivello cl = lisIntAux[i]; ContenitoreLivello newCl = new ContenitoreLivello();
                foreach (PolygonalShape s in cl)
                {
                    for (int j = 0; j < s.holesCount(); j++)
                    {
                        ProfileWithHoles n_c = new ProfileWithHoles(new ProfileWithHoles(s.GetHolesProfileAt(j)));
                        newCl.Add(n_c);
                    }
                }

                foreach (PolygonalShape s in cl)
                    if (s.holesCount() == 0)
                    {
                        foreach (ProfileWithHoles n_c in newCl)
                            if (n_c.MethodB1(s))
                            {
                                n_c.MethodA1(new Profile(s.GetExternPolygon()));
                                break;
                            }
                    }

                resultPathContainer.Add(newCl);
            }

            return true;
        }
        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Profilo d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        /// <param name="A_3">Contenitore de percorsi risultato.</param>
        /// <param name="A_4">Dizionario risultato.</param>
        /// <param name="A_5">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(ProfileWithHoles A_0, double offsetDistance, double A_2, ContenitoreLivello A_3, Dictionary<Linea, IList<Profile>> A_4, ContenitoreLivello A_5)
        {
            // Any of the three outputs may be null as long as at least one is given.
            if (A_0 == null || (A_3 == null && A_4 == null && A_5 == null)) { throw new ArgumentNullException(); }
            if (offsetDistance <= 0) { return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), A_2, false, A_3, A_4, A_5); }
            else
            {
                if (!Elaborate(new Profile(A_0.GetExternPolygon()), offsetDistance, A_2, A_3, A_4, A_5)) { return false; }
                // Hole offsets are collected apart, then merged into A_3 with AddShapeToLevel, so
                // they cut into the outer shapes instead of being listed beside them. When A_3 is
                // null, holes still write into A_4 and A_5.
                ContenitoreLivello cntAux = (A_3 != null) ? new ContenitoreLivello() : null;
                for (int i = 0; i < A_0.holesCount(); i++)
                    Elaborate(A_0.b(i), -offsetDistance, A_2, cntAux, A_4, A_5);

                if (A_3 != null)
                    foreach (PolygonalShape s in cntAux)
                        AddShapeToLevel(A_3, s, false, true);

                return true;
            }
        }
        /// <summary>Offset con più path risultato.</summary>
        /// <param name="A_0">Lato d'offsettare.</param>
        /// <param name="offsetDistance">Distanza d'offset.</param>
        /// <param name="A_2">Angolo per la svolta dell'offset.</param>
        /// <param name="A_3">Contenitore dei percorsi risultato.</param>
        /// <param name="A_4">Dizionario risultato</param>
        /// <param name="A_5">Contenitore dei path d'interruzione.</param>
        public static bool Elaborate(Profile A_0, double offsetDistance, double A_2, ContenitoreLivello A_3, Dictionary<Linea, IList<Profile>> A_4, ContenitoreLivello A_5)
        {
            if (A_0 == null || (A_3 == null && A_4 == null && A_5 == null))
                throw new ArgumentNullException();

            if (offsetDistance < 0)
                return OffsetEngine.MethodA(A_0, Math.Abs(offsetDistance), A_2, A_3, A_4, A_5);
            ProfileWithHoles l = b(A_0, offsetDistance, A_2);

            if (l == null) { return false; }

            // The frame offset goes to a scratch container, because its shapes must be rebuilt
            // before they reach A_3. A_4 and A_5 receive output directly.
            ContenitoreLivello cntAux = (A_3 != null) ? new ContenitoreLivello() : null;
            
            if (!OffsetEngine.MethodA(l, Math.Abs(offsetDistance), A_2, true, cntAux, A_4, A_5))
                return false;
            
            // This rebuilds the result the same way as the repeated-offset overload: holes of the
            // frame offsets become outer profiles, and hole-free shapes become holes of the first
            // profile containing them.
            if (A_3 != null)
            {
                A_3.Clear();
                foreach (PolygonalShape s in cntAux)
                {
                    for (int j = 0; j < s.holesCount(); j++)
                    {
                        ProfileWithHoles n_c = new ProfileWithHoles(new ProfileWithHoles(s.GetHolesProfileAt(j)));
                        A_3.Add(n_c);
                    }
                }
                foreach (PolygonalShape s in cntAux)
                    if (s.holesCount() == 0)
                    {
                        foreach (ProfileWithHoles n_c in A_3)
                            if (n_c.MethodB1(s))
                            {
                                n_c.MethodA1(new Profile(s.GetExternPolygon()));
                                break;
                            }
                    }
            }

            return true;
        }

        /// <summary>
        /// Builds a profile whose outer border is the inflated bounding rectangle and whose only
        /// hole is A_0. An outward offset of A_0 then becomes an inward offset of this frame.
        /// Returns null when the inflated box has a NaN or infinite size.
        /// </summary>
        public static ProfileWithHoles b(Profile A_0, double A_1, double A_2)
        {
            BoundingBox r = Elaborate(A_0, A_1, A_2);
            if (double.IsNaN(r.Width()) || double.IsInfinity(r.Width()) || double.IsNaN(r.Height()) || double.IsInfinity(r.Height())) { return null; }

            ProfileWithHoles cOff = new ProfileWithHoles(Elaborate(r));
            cOff.MethodA1(A_0);

            return cOff;
        }
        #endregion

       
    }
}
