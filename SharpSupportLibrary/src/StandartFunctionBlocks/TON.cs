/*
 * On-delay timer: Q turns true once IN has stayed true for PT, and drops on the first poll with IN
 * false. Выполнение is polled each cycle and moves timerState between begin, run and end. The
 * timer callback sets end on a pool thread, and the next poll reports it as Q true with ET equal
 * to PT. IN falling while timing disposes the timer and returns to begin.
 */
using System;
using System.Threading;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    [Serializable]
    public class TON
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
        /// Writes are ignored while timing, so the delay in progress keeps the PT it started with.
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
                    // The first poll with IN true starts the timer, and ET counts from this
                    // moment.
                    case TimerState.begin:
                        TimerStart();
                        Q = false;
                        ET = TimeSpan.Zero;
                        break;
                    // Example with PT 3 s: a poll 1 s after the start gives Q false and ET 1 s.
                    case TimerState.run:
                        Q = false;
                        ET = DateTime.Now - timeRun;
                        break;
                    // Q becomes true only on the first poll after the callback, so it can lag PT
                    // by up to one poll interval.
                    case TimerState.end:
                        Q = true;
                        ET = PT;
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (timerState)
                {
                    // IN dropped mid-delay: the timer is cancelled and this poll still reports the
                    // elapsed ET; the early return skips the zeroing below, so ET reads zero only
                    // from the next poll.
                    case TimerState.run:
                        timer.Dispose();
                        Q = false;
                        ET = DateTime.Now - timeRun;
                        timerState = TimerState.begin;
                        return;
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
        /// Runs on a thread-pool thread; the state change is picked up by the next Выполнение call.
        /// state is the timer that fired; a late callback of a cancelled or replaced timer is ignored.
        /// </summary>
        void TimerEnd(object state)
        {
            if (state != timer || timerState != TimerState.run) return;
            timer.Dispose();
            timerState = TimerState.end;
        }
        #endregion Вспомогательные методы
    }
}
