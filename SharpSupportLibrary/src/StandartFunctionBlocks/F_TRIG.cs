/*
 * Q is true when CLK is false and was not false on the previous call; M holds the inverted
 * previous CLK. Because M starts false, a first call with CLK false also gives Q true.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class F_TRIG
    {
        bool M;
        public bool CLK { get; set; }
        public bool Q { get; private set; }

        /// <returns>Q</returns>
        public bool Выполнение(bool b)
        {
            CLK = b;
            return Выполнение();
        }

        public bool Выполнение()
        {
            Q = (!CLK) && (!M);
            M = !CLK;
            return Q;
        }
    }
}
