using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Osso dello scheletro (issue open: members throw until it lands).
    /// </summary>
    public class ClassAa_OssaSkeletro
    {
        public class SubClassA
        {
        }

        public ClassAa_OssaSkeletro(PresuntoSkeletroClassAe A_0, SkeletroBaseLineaClasseI A_1, SkeletroBaseLineaClasseI A_2, bool A_3) { throw new NotImplementedException(); }
        public ClassAa_OssaSkeletro Method() { throw new NotImplementedException(); }
        public ClassAa_OssaSkeletro MethodN() { throw new NotImplementedException(); }
        public void MethodA(ClassAa_OssaSkeletro A_0) { throw new NotImplementedException(); }
        public void MethodB(ClassAa_OssaSkeletro A_0) { throw new NotImplementedException(); }
        public ClassAr MethodS() { throw new NotImplementedException(); }
        public void MethodB(ClassAr A_0) { throw new NotImplementedException(); }
        public object MethodA(SubClassA A_0) { throw new NotImplementedException(); }
        public void MethodA(SubClassA A_0, object A_1) { throw new NotImplementedException(); }
        public SkeletroBaseLineaClasseI MethodW() { throw new NotImplementedException(); }
        public SkeletroBaseLineaClasseI MethodC() { throw new NotImplementedException(); }
        public void MethodC(ClassAa_OssaSkeletro A_0) { throw new NotImplementedException(); }
        public bool MethodAa() { throw new NotImplementedException(); }
        public bool MethodD() { throw new NotImplementedException(); }
        public void MethodD(double A_0) { throw new NotImplementedException(); }
        public bool MethodE() { throw new NotImplementedException(); }
        public void MethodE(bool A_0) { throw new NotImplementedException(); }
        public bool MethodF() { throw new NotImplementedException(); }
        public bool MethodG() { throw new NotImplementedException(); }
        public bool MethodI() { throw new NotImplementedException(); }
        public bool MethodT() { throw new NotImplementedException(); }
        public double MethodH() { throw new NotImplementedException(); }
        public ClassAa_OssaSkeletro MethodA(int A_0) { throw new NotImplementedException(); }
        public bool MethodA(double A_0) { throw new NotImplementedException(); }
        public bool MethodA(ClassF A_0) { throw new NotImplementedException(); }
        public bool MethodA(ClassL A_0, double A_1) { throw new NotImplementedException(); }
        public PresuntoSkeletroClassAe MethodJ() { throw new NotImplementedException(); }
        public ClassAa_OssaSkeletro MethodK() { throw new NotImplementedException(); }
        public void MethodV() { throw new NotImplementedException(); }
        public IEnumerable<ClassAa_OssaSkeletro> methodY() { throw new NotImplementedException(); }
        public ForseLineaClassA GetLineaImp() { throw new NotImplementedException(); }
    }
}
