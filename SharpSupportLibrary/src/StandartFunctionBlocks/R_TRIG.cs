/*
 * Rising-edge detector: Q is true for one call when CLK goes from false to true, so CLK false,
 * true, true gives Q false, true, false.
 */
using System;


namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class R_TRIG
    {
        public bool CLK { get; set; }
        public bool Q { get; private set; }
        private bool M;

        public bool Выполнение(bool b)
        {
            CLK = b;
            return Выполнение();
        }

        public bool Выполнение()
        {
            Q = CLK & !M;
            M = CLK;
            return Q;
        }
    }
}
