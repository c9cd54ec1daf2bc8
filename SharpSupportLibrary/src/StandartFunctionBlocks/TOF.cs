/*
 * Off-delay timer: Q turns true with IN and, after IN drops, stays true for PT before falling.
 * Выполнение is polled each cycle and walks timerState through begin, run, ending and end. The
 * timer callback moves ending to end on a pool thread, and the next poll turns that into Q false.
 * Raising IN again while the delay is timing disposes that timer and returns to run.
 */
using System;
using System.Threading;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class TOF
    {
        TimeSpan pt;
        DateTime timeRun;
        Timer timer;
        TimerState timerState;

        internal void Print()
        {
            Console.WriteLine("Q = {0}", Q);
            Console.WriteLine("ET = {0}", ET);
            Console.WriteLine();
        }


        #region условие
        public bool IN { private get; set; }
        #endregion условие

        #region Задание выдержки времени
        /// <summary>
        /// Writes are ignored while the off-delay is timing, so PT cannot change mid-delay.
        /// </summary>
        public TimeSpan PT 
        { 
            private get => pt;
            set 
            {
                switch (timerState)
                {
                    case TimerState.begin:
                    case TimerState.run:
                    case TimerState.end:
                        pt = value;
                        break;
                    case TimerState.ending: break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }
        #endregion Задание выдержки времени


        #region Текущее значение отсчета времени. Сбрасывается во время IN
        public TimeSpan ET { get; private set; }
        #endregion Текущее значение отсчета времени. Сбрасывается во время IN


        #region Управляемый выход
        public bool Q { get; private set; }
        #endregion Управляемый выход
        
        
        #region Выполнение
        public void Выполнение()
        {
            if (IN)
            {
                switch (timerState)
                {
                    // Any state moves to run while IN is true, and a pending delay is cancelled by
                    // disposing its timer.
                    case TimerState.begin: timerState = TimerState.run; break;
                    case TimerState.ending:
                        timer.Dispose();
                        timerState = TimerState.run;
                        break;
                    case TimerState.run: break;
                    case TimerState.end: timerState = TimerState.run; break;
                    default: throw new ArgumentOutOfRangeException();
                }

                Q = true;
                ET = TimeSpan.Zero;
            }
            else
            { 
                switch (timerState)
                {
                    // begin is left only when IN first becomes true, so here IN has never been on
                    // and Q is false.
                    case TimerState.begin:
                        Q = false;
                        ET = TimeSpan.Zero;
                        break;
                    // The first poll after IN falls starts the delay; Q stays true and ET is still
                    // zero on this call.
                    case TimerState.run:
                        TimerStart();
                        Q = true;
                        ET = TimeSpan.Zero;
                        break;
                    // Example with PT 2 s: a poll 0.5 s after the delay started gives Q true and
                    // ET 0.5 s.
                    case TimerState.ending:
                        Q = true;
                        ET = DateTime.Now - timeRun;
                        break;
                    // end holds Q false and ET at PT until IN rises again.
                    case TimerState.end:
                        Q = false;
                        ET = PT;
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }

            }
        }
        #endregion Выполнение

        /// <summary>
        /// begin: IN not yet seen true; run: IN true; ending: delay timing; end: delay elapsed.
        /// </summary>
        enum TimerState
        {
            begin,
            run,
            ending,
            end
        }


        #region Вспомогательные методы
        /// <summary>
        /// The infinite period makes the timer fire once after PT.
        /// </summary>
        void TimerStart()
        {
            timeRun = DateTime.Now;
            timer = new Timer(TimerEnd);
            timerState = TimerState.ending;
            timer.Change(PT, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Runs on a thread-pool thread; the state change is picked up by the next Выполнение call.
        /// state is the timer that fired; a late callback of a cancelled or replaced timer is ignored.
        /// </summary>
        void TimerEnd(object state)
        {
            if (state != timer || timerState != TimerState.ending) return;
            timer.Dispose();
            timerState = TimerState.end;
        }
        #endregion Вспомогательные методы
    }
}
