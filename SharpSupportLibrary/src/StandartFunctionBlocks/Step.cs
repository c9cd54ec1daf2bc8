/*
 * Models a sequence step with an active flag X, its actions and its active time T. Activate and
 * Deactivate only record a request, and Activating and Deactivating apply it later, so all
 * requests in a cycle can be recorded before any step changes state. Each request method throws if
 * the step is already in the requested state.
 */
using System;
using System.Collections.Generic;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    public class Step
    {
        public List<ActionAssociation> ActionAssociations;
        public bool X;
        private DateTime startTime;
        private TimeSpan _t;

        /// <summary>
        /// While active, T is recomputed from startTime and cached in _t; once inactive it returns
        /// the last cached value.
        /// </summary>
        public TimeSpan T
        {
            get
            {
                if (!X) return _t;
                return (_t = DateTime.Now - startTime);
            }
        }

        public void Invoke()
        {
            // ActionAssociations must be assigned before Invoke or Deactivating runs, since a null
            // list makes the loop throw.
            foreach (ActionAssociation item in ActionAssociations)
                item.Invoke();
        }

        bool _setActivate = false;
        public void Activate()
        {
            if (X) throw new Exception("Step.Activate(): Step is already active");
            _setActivate = true;   
        }

        public void Activating()
        {
            if (!_setActivate) return;
            X = true;
            _setActivate = false;
            // startTime is reset here, so T restarts from zero on each activation.
            startTime = DateTime.Now;
        }

        bool _setDeactivate = false;
        public void Deactivate()
        {
            if (!X) throw new Exception("Step.Deactivate(): Step isn't active");
            _setDeactivate = true;
        }

        /// <summary>
        /// Actions are deactivated before X is cleared, and T is read while X is still true, so
        /// afterwards it returns how long the step was active.
        /// </summary>
        public void Deactivating()
        {
            if (!_setDeactivate) return;
            foreach (ActionAssociation item in ActionAssociations)
                item.Deactivate();
            _ = T;
            X = false;
            _setDeactivate = false;
        }

        public override string ToString()
        {
            return X.ToString() + ':' + T;
        }
    }
}
