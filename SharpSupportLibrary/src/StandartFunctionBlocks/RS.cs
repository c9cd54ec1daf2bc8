/*
 * Reset-dominant latch: Q1 = (Q1 | S) & !R1, so R1 clears Q1 even while S holds.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class RS
    {
        public bool S { private get; set; }
        public bool R1 { private get; set; }
        public bool Q1 { get; private set; }

        public void Выполнение()
        {
            Q1 = (Q1 | S) & !R1;
        }
    }
}
