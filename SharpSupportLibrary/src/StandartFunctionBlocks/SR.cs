/*
 * Set-dominant latch: Q1 = (Q1 & !R) | S1, so S1 keeps Q1 true even while R holds.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class SR
    {
        public bool S1 { private get; set; }
        public bool R { private get; set; }
        public bool Q1 { get; private set; }

        public void Выполнение()
        {
            Q1 = (Q1 & !R) | S1;
        }
    }
}
