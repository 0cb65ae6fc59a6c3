using System;

namespace OffsetPath
{
    /// <summary>
    /// Aggancio di un osso a un segmento (issue open: members throw until it lands).
    /// </summary>
    public class ClassL
    {
        public SkeletroBaseLineaClasseI MethodA() { throw new NotImplementedException(); }
        public ClassAa_OssaSkeletro MethodE() { throw new NotImplementedException(); }
    }
}
