/*
 * Up-counter on Int64: each Выполнение call where CU reads true adds one to CV, and Q turns true
 * once CV reaches PV.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTU_LINT
    {
        public bool CU { private get { return _CU.Value; } set { _CU.Value = value; } }
        public bool R { private get; set; }
        public Int64 PV { private get; set; }
        public bool Q { get; private set; }
        public Int64 CV { get; private set; }
        readonly R_EDGE _CU = false;


        public void Выполнение()
        {
            // Reset has priority; the MaxValue check stops CV from wrapping negative.
            if (R) CV = 0;
            else if (CU && CV < Int64.MaxValue) CV += 1;

            Q = CV >= PV;
        }
    }
}
