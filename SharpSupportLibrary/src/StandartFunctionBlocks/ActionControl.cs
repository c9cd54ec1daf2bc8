/*
 * Computes an action's Q and A outputs from the qualifier flags and the shared time T, once per
 * Invoke call. Each flag drives its own latch, on-delay timer or trigger, and these keep state
 * between calls, so Invoke must run every cycle for timers and edges to advance. R forces Q false
 * and also resets the S, SD, DS and SL latches. Q, P1 and P0 then feed further trigger instances,
 * and StandartFunctions.OR combines their outputs with Q into A.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    public class ActionControl
    {
        /// <summary>
        /// N
        /// </summary>
        public bool N;
        /// <summary>
        /// R
        /// </summary>
        public bool R;
        /// <summary>
        /// S
        /// </summary>
        public bool S;
        /// <summary>
        /// L
        /// </summary>
        public bool L;
        /// <summary>
        /// D
        /// </summary>
        public bool D;
        /// <summary>
        /// P
        /// </summary>
        public bool P;
        /// <summary>
        /// SD
        /// </summary>
        public bool SD;
        /// <summary>
        /// DS
        /// </summary>
        public bool DS;
        /// <summary>
        /// SL
        /// </summary>
        public bool SL;
        /// <summary>
        /// P1
        /// </summary>
        public bool P1;
        /// <summary>
        /// P0
        /// </summary>
        public bool P0;

        /// <summary>
        /// Время L, D, SD, DS, SL
        /// </summary>
        public TimeSpan T = TimeSpan.Zero;
        /// <summary>
        /// Q
        /// </summary>
        public bool Q { get; private set; }
        /// <summary>
        /// A
        /// </summary>
        public bool A { get; private set; }

        /// <summary>
        /// Each qualifier gets its own instances because each remembers its own previous inputs
        /// between Invoke calls.
        /// </summary>
        readonly RS S_FF = new RS();
        readonly RS SD_FF = new RS();
        readonly RS DS_FF = new RS();
        readonly RS SL_FF = new RS();
        readonly TON L_TMR = new TON();
        readonly TON D_TMR = new TON();
        readonly TON SD_TMR = new TON();
        readonly TON DS_TMR = new TON();
        readonly TON SL_TMR = new TON();
        readonly R_TRIG P_TRIG = new R_TRIG();
        readonly R_TRIG P1_TRIG = new R_TRIG();
        readonly F_TRIG Q_TRIG = new F_TRIG();
        readonly F_TRIG P0_TRIG = new F_TRIG();

        
        public void Invoke()
        {
            S_FF.S = S;
            S_FF.R1 = R;
            S_FF.Выполнение();

            L_TMR.IN = L;
            L_TMR.PT = T;
            L_TMR.Выполнение();

            D_TMR.IN = D;
            D_TMR.PT = T;
            D_TMR.Выполнение();

            P_TRIG.CLK = P;
            P_TRIG.Выполнение();

            SD_FF.S = SD;
            SD_FF.R1 = R;
            SD_FF.Выполнение();

            // SD latches first, then times: the latch keeps the timer running after SD drops, so Q
            // rises T after SD was set and holds until R.
            SD_TMR.IN = SD_FF.Q1;
            SD_TMR.PT = T;
            SD_TMR.Выполнение();

            DS_TMR.IN = DS;
            DS_TMR.PT = T;
            DS_TMR.Выполнение();

            // DS times first, then latches: DS must stay true for a full T before the latch sets,
            // and a shorter DS leaves Q off.
            DS_FF.S = DS_TMR.Q;
            DS_FF.R1 = R;
            DS_FF.Выполнение();

            SL_FF.S = SL;
            SL_FF.R1 = R;
            SL_FF.Выполнение();

            // Q takes this latch only while its timer has not finished, giving an on-time of T
            // that outlives SL itself.
            SL_TMR.IN = SL_FF.Q1;
            SL_TMR.PT = T;
            SL_TMR.Выполнение();

            Q = !R && StandartFunctions.OR(N, 
                S_FF.Q1, 
                L && !L_TMR.Q, 
                D_TMR.Q, 
                P_TRIG.Q, 
                SD_TMR.Q, 
                DS_FF.Q1, 
                SL_FF.Q1 && !SL_TMR.Q);

            Q_TRIG.CLK = Q;
            Q_TRIG.Выполнение();

            P1_TRIG.CLK = P1;
            P1_TRIG.Выполнение();

            P0_TRIG.CLK = P0;
            P0_TRIG.Выполнение();

            A = StandartFunctions.OR(Q,
                Q_TRIG.Q, 
                P1_TRIG.Q,
                P0_TRIG.Q);
        }
    }
}
