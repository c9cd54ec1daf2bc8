/*
 * Unsigned up-counter on UInt32: each Выполнение call where CU reads true adds one to CV, and Q
 * turns true once CV reaches PV.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTU_UDINT
    {
        public bool CU { private get { return _CU.Value; } set { _CU.Value = value; } }
        public bool R { private get; set; }
        public UInt32 PV { private get; set; }
        public bool Q { get; private set; }
        public UInt32 CV { get; private set; }
        readonly R_EDGE _CU = false;


        public void Выполнение()
        {
            // R wins over CU; counting stops at UInt32.MaxValue instead of wrapping to zero.
            if (R) CV = 0;
            else if (CU && CV < UInt32.MaxValue) CV += 1;

            Q = CV >= PV;
        }
    }
}
