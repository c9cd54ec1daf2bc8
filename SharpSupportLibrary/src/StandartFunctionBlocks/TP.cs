/*
 * Pulse timer: IN true while idle starts a pulse that keeps Q true for PT whatever IN does
 * meanwhile. Выполнение is polled each cycle and moves timerState from begin to run to end, with
 * the timer callback setting end on a pool thread. A new pulse needs IN to be false on some poll
 * after end, which returns the state to begin.
 */
using System;
using System.Threading;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    /// <summary>
    /// TP
    /// </summary>
    [Serializable]
    public class TP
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
        /// Writes are ignored during a pulse, so its length stays fixed once started.
        /// </summary>
        public TimeSpan PT
        {
            private get => pt;
            set
            {
                switch (timerState)
                {
                    case TimerState.begin:
                    case TimerState.end:
                        pt = value;
                        break;
                    case TimerState.run: break;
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
                    case TimerState.begin:
                        TimerStart();
                        Q = true;
                        ET = TimeSpan.Zero;
                        break;
                    case TimerState.run:
                        Q = true;
                        ET = DateTime.Now - timeRun;
                        break;
                    // Pulse is over but IN is still true: Q stays false and ET holds at PT until
                    // IN is released.
                    case TimerState.end:
                        Q = false;
                        ET = PT;
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (timerState)
                {
                    // IN dropped mid-pulse: Q stays true and ET keeps counting, and returning here
                    // keeps the pulse alive.
                    case TimerState.run:
                        Q = true;
                        ET = DateTime.Now - timeRun;
                        return;
                    // Example with PT 1 s: IN true for only 0.2 s still gives a 1 s pulse, and the
                    // first poll with IN false after the callback resets to begin with Q false.
                    case TimerState.end: timerState = TimerState.begin; break;
                    case TimerState.begin: break;
                    default: throw new ArgumentOutOfRangeException();
                }

                Q = false;
                ET = TimeSpan.Zero;
            }
        }
        #endregion Выполнение

        enum TimerState
        {
            begin,
            run,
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
            timerState = TimerState.run;
            timer.Change(PT, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Runs on a pool thread when PT has elapsed, and the next poll then sees end.
        /// </summary>
        void TimerEnd(object state)
        {
            timer.Dispose();
            timerState = TimerState.end;
        }
        #endregion Вспомогательные методы
    }
}
