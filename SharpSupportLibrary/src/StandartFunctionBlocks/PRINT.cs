/*
 * Writes IN to the console, one line per Выполнение call.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class PRINT
    {
        public string IN { private get; set; }
        
        public void Выполнение()
        { Console.WriteLine(IN);}
    }
}
