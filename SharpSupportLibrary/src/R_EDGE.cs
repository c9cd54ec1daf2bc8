/*
 * Wraps an R_TRIG: each assignment to Value stores it as CLK and evaluates the trigger once,
 * reading Value returns Q, and a bool converts to a new wrapper.
 */
using System;
using SharpSupportLibrary.StandartFunctionBlocks;

namespace SharpSupportLibrary
{
    [Serializable]
    public class R_EDGE
    {
        private readonly R_TRIG R_TRIG = new R_TRIG();
        public bool Value
        {
            get
            {
                return R_TRIG.Q;
            }
            set
            {
                R_TRIG.CLK = value;
                R_TRIG.Выполнение();
            }
        }

        public static implicit operator R_EDGE(bool b)
        {
            return new R_EDGE { Value = b };
        }
    }
}
