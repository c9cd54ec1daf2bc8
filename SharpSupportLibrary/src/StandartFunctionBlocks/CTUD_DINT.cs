/*
 * Up/down counter on Int32: R clears CV first, LD loads PV next, and only then does CU add one or
 * CD subtract one. QU means CV has reached PV; QD means CV is zero or negative.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTUD_DINT
    {
        public bool CD { private get { return _CD.Value; } set { _CD.Value = value; } }
        public bool CU { private get { return _CU.Value; } set { _CU.Value = value; } }
        public bool R { private get; set; }
        public bool LD { private get; set; }
        public Int32 PV { private get; set; }
        public bool QU { get; private set; }
        public bool QD { get; private set; }
        public Int32 CV { get; private set; }
        readonly R_EDGE _CD = false;
        readonly R_EDGE _CU = false;


        public void Выполнение()
        {
            if (R) CV = 0; 
            else if (LD) CV = PV;
            else if (!(CU & CD))
            {
                if (CU && CV < Int32.MaxValue) CV += 1;
                else if (CD && CV > Int32.MinValue) CV -= 1;
            }

            QU = CV >= PV;
            QD = CV <= 0;
        }
    }
}
