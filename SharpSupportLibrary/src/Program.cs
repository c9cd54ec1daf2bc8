/*
 * Runs a CTU twice with console output. The first run has both inputs true and preset 5, the
 * second has both inputs false and preset -5, and Q and CV are printed after each run.
 */
using System;
using SharpSupportLibrary.StandartFunctionBlocks;

namespace SharpSupportLibrary
{
    class Program
    {
        public static void Main(string[] args)
        {
            CTU ctu = new CTU { CU = true, R = true, PV = 5 };
            ctu.Выполнение();
            Console.WriteLine("ctu.Q = {0}", ctu.Q);
            Console.WriteLine("ctu.CV = {0}", ctu.CV);
            ctu.CU = false;
            ctu.R = false;
            ctu.PV = -5;
            ctu.Выполнение();
            Console.WriteLine("ctu.Q = {0}", ctu.Q);
            Console.WriteLine("ctu.CV = {0}", ctu.CV);
        }
    }
}
