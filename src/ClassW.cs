using System;
using System.Collections.Generic;
using OffsetPath;

namespace AnotherPackage
{
    /// <summary>
    /// Motore dell'offset (issue open: members throw until it lands).
    /// </summary>
    public static class ClassW
    {
        public static void AggiustaAngolo(ref double angle) { throw new NotImplementedException(); }
        public static bool MethodA(ClassC profile, double distance, double angle, bool isFrame, ContenitoreLivello result) { throw new NotImplementedException(); }
        public static bool MethodA(ClassN profile, double distance, double angle, ContenitoreLivello result) { throw new NotImplementedException(); }
        public static bool MethodA(ClassC profile, double distance, int numberOffset, double angle, IList<ContenitoreLivello> result) { throw new NotImplementedException(); }
        public static bool MethodA(ClassN profile, double distance, int numberOffset, double angle, IList<ContenitoreLivello> result) { throw new NotImplementedException(); }
        public static bool ElaborateBrokenBorder(ClassC profile, double distance, double angle, bool isFrame, Dictionary<ForseLineaClassA, IList<ClassN>> result) { throw new NotImplementedException(); }
        public static bool MethodA(ClassN profile, double distance, double angle, Dictionary<ForseLineaClassA, IList<ClassN>> result) { throw new NotImplementedException(); }
        public static bool MethodA(ClassC profile, double distance, double angle, bool isFrame, ContenitoreLivello result, Dictionary<ForseLineaClassA, IList<ClassN>> broken, ContenitoreLivello interruptions) { throw new NotImplementedException(); }
        public static bool MethodA(ClassN profile, double distance, double angle, ContenitoreLivello result, Dictionary<ForseLineaClassA, IList<ClassN>> broken, ContenitoreLivello interruptions) { throw new NotImplementedException(); }
    }
}
