/*
 * Drives one private ActionControl from public qualifier flags and a time value, and reports its
 * outputs through two callbacks. Invoke copies every flag and T into the control, evaluates it,
 * and passes Q and A to Invocation. Deactivate clears every flag, evaluates again and passes Q to
 * Deactivation. The same control instance is reused across calls, so whatever state it keeps
 * carries over from one call to the next.
 */
using System;

namespace SharpSupportLibrary.StandartFunctionBlocks
{
    public class ActionAssociation
    {
        private readonly ActionControl _actionControl = new ActionControl();

        public bool N;
        public bool R;
        public bool S;
        public bool P;
        public bool L;
        public bool D;
        public bool SD;
        public bool DS;
        public bool SL;
        public bool P0;
        public bool P1;
        public TimeSpan T;

        public DeactivationFunc Deactivation;
        public InvocationFunc Invocation;

        /// <summary>
        /// T is left as it was. Both delegates must be assigned before use, since calling a null
        /// delegate throws NullReferenceException.
        /// </summary>
        public void Deactivate()
        {
            _actionControl.D = false;
            _actionControl.DS = false;
            _actionControl.L = false;
            _actionControl.N = false;
            _actionControl.P = false;
            _actionControl.P0 = false;
            _actionControl.P1 = false;
            _actionControl.R = false;
            _actionControl.S = false;
            _actionControl.SD = false;
            _actionControl.SL = false;
            _actionControl.Invoke();
            Deactivation(_actionControl.Q);
        }

        public void Invoke()
        {
            _actionControl.D = D;
            _actionControl.DS = DS;
            _actionControl.L = L;
            _actionControl.N = N;
            _actionControl.P = P;
            _actionControl.P0 = P0;
            _actionControl.P1 = P1;
            _actionControl.R = R;
            _actionControl.S = S;
            _actionControl.SD = SD;
            _actionControl.SL = SL;
            _actionControl.T = T;
            _actionControl.Invoke();
            Invocation(_actionControl.Q, _actionControl.A);
        }

        public delegate void DeactivationFunc(bool q);

        public delegate void InvocationFunc(bool q, bool a);
    }
}
