/*
 * Wraps an F_TRIG so that each assignment to Value clocks it once and reading Value returns its Q.
 * Converting a bool builds a new instance with fresh trigger state.
 */
using System;
using SharpSupportLibrary.StandartFunctionBlocks;

namespace SharpSupportLibrary
{
    [Serializable]
    public class F_EDGE
    {
        private readonly F_TRIG F_TRIG = new F_TRIG();
        public bool Value
        {
            get
            {
                return F_TRIG.Q;
            }
            set
            {
                F_TRIG.CLK = value;
                F_TRIG.Выполнение();
            }
        }

        public static implicit operator F_EDGE(bool b)
        {
            return new F_EDGE { Value = b };
        }
    }
}
