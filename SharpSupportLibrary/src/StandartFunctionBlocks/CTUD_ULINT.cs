/*
 * Unsigned up/down counter on UInt64: R clears CV, else LD loads PV, else CU adds one or CD
 * subtracts one. QU is CV at or above PV; QD is true only at zero.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTUD_ULINT
    {
        public bool CD { private get { return _CD.Value; } set { _CD.Value = value; } }
        public bool CU { private get { return _CU.Value; } set { _CU.Value = value; } }
        public bool R { private get; set; }
        public bool LD { private get; set; }
        public UInt64 PV { private get; set; }
        public bool QU { get; private set; }
        public bool QD { get; private set; }
        public UInt64 CV { get; private set; }
        readonly R_EDGE _CD = false;
        readonly R_EDGE _CU = false;


        public void Выполнение()
        {
            if (R) CV = 0;
            else if (LD) CV = PV;
            else if (!(CU & CD))
            {
                if (CU && CV < UInt64.MaxValue) CV += 1;
                else if (CD && CV != UInt64.MinValue) CV -= 1;
            }

            QU = CV >= PV;
            QD = CV == 0;
        }
    }
}
