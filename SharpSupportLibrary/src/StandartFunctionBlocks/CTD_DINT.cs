/*
 * Down-counter on Int32: each Выполнение call where CD reads true lowers CV by one, and Q reports
 * CV at or below zero.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class CTD_DINT
    {
        public bool CD { private get { return _CD.Value; } set { _CD.Value = value; } }
        public bool LD { private get; set; }
        public Int32 PV { private get; set; }
        public bool Q { get; private set; }
        public Int32 CV { get; private set; }
        readonly R_EDGE _CD = false;


        public void Выполнение()
        {
            // Loading PV takes priority over counting; counting stops at Int32.MinValue instead of
            // wrapping.
            if (LD) CV = PV;
            else if (CD && CV > Int32.MinValue) CV -= 1;

            Q = CV <= 0;
        }        
    }
}
