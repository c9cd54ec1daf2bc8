/*
 * Unsigned down-counter on UInt32: each Выполнение call where CD reads true lowers CV by one, and
 * Q is true only at zero.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTD_UDINT
    {
        public bool CD { private get { return _CD.Value; } set { _CD.Value = value; } }
        public bool LD { private get; set; }
        public UInt32 PV { private get; set; }
        public bool Q { get; private set; }
        public UInt32 CV { get; private set; }
        readonly R_EDGE _CD = false;


        public void Выполнение()
        {
            // LD wins over CD; counting stops at zero rather than wrapping to UInt32.MaxValue.
            if (LD) CV = PV;
            else if (CD && CV != UInt32.MinValue) CV -= 1;

            Q = CV == 0;
        }

    }
}
