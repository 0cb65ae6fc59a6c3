using System;

namespace OffsetPath
{
    /// <summary>
    /// Connessione dello scheletro (issue open: members throw until it lands).
    /// </summary>
    public class ClassF
    {
        public void MethodA(ClassZ A_0) { throw new NotImplementedException(); }
    }
}
