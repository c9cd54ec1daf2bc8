/*
 * Drives the standard function blocks one call at a time: counters, edge triggers, bistables,
 * timers, action qualifiers and a step with action associations. A block updates only when
 * Выполнение or Invoke runs, so each case sets inputs, calls, then reads outputs. Timed cases poll
 * through WaitFor rather than sleeping a fixed time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SharpSupportLibrary;
using SharpSupportLibrary.StandartFunctionBlocks;
using Xunit;

public class FunctionBlockTests
{
    /// <summary>
    /// One 100 ms preset is shared by every timer and time-limited qualifier, and the ET checks
    /// expect elapsed time to stop at exactly this value.
    /// </summary>
    static readonly TimeSpan Pt = TimeSpan.FromMilliseconds(100);

    // Polls until the condition holds; a slow machine only makes it wait longer.
    static bool WaitFor(Func<bool> condition)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            // The ten-second cap turns a condition that never holds into a false result, which the
            // caller's Assert.True reports, instead of a hung test.
            if (watch.Elapsed > TimeSpan.FromSeconds(10)) return false;
            Thread.Sleep(5);
        }
        return true;
    }

    [Fact]
    public void L1_Counters()
    {
        var ctu = new CTU { PV = 2 };
        ctu.CU = true; ctu.Выполнение();
        // The first call sees CU rise from its initial false and counts 1; this call keeps CU
        // true, so there is no edge and no count.
        ctu.CU = true; ctu.Выполнение();
        Assert.Equal(1, ctu.CV);
        Assert.False(ctu.Q);
        // Setting CU false and then true before a single call is expected to count, so the edge is
        // registered across the assignments and not only between calls.
        ctu.CU = false; ctu.CU = true; ctu.Выполнение();
        Assert.Equal(2, ctu.CV);
        Assert.True(ctu.Q);
        // R wins over a rising CU and returns the count to 0.
        ctu.R = true; ctu.CU = false; ctu.CU = true; ctu.Выполнение();
        Assert.Equal(0, ctu.CV);
        ctu.R = false;
        // 40000 edges go past the 16-bit range, and CV is expected to stop at 32767 instead of
        // wrapping.
        for (int i = 0; i < 40000; i++) { ctu.CU = false; ctu.CU = true; ctu.Выполнение(); }
        Assert.Equal(Int16.MaxValue, ctu.CV);

        var ctd = new CTD { PV = 1, LD = true };
        // LD takes priority over CD, so this call loads CV = PV = 1 instead of counting down.
        ctd.CD = true; ctd.Выполнение();
        Assert.Equal(1, ctd.CV);
        Assert.False(ctd.Q);
        ctd.LD = false; ctd.CD = false; ctd.CD = true; ctd.Выполнение();
        Assert.Equal(0, ctd.CV);
        Assert.True(ctd.Q);
        // After loading the minimum, a decrement keeps CV at Int16.MinValue, so counting down
        // saturates too.
        ctd.PV = Int16.MinValue; ctd.LD = true; ctd.Выполнение();
        ctd.LD = false; ctd.CD = false; ctd.CD = true; ctd.Выполнение();
        Assert.Equal(Int16.MinValue, ctd.CV);

        var ctud = new CTUD { PV = 5, R = true, LD = true };
        // With R and LD both set, R wins: CV is 0 and QD is set.
        ctud.Выполнение();
        Assert.Equal(0, ctud.CV);
        Assert.True(ctud.QD);
        ctud.R = false; ctud.Выполнение();
        Assert.Equal(5, ctud.CV);
        Assert.True(ctud.QU);
        // Rising CU and CD in the same call cancel out, leaving CV at 5.
        ctud.LD = false; ctud.CU = true; ctud.CD = true; ctud.Выполнение();
        Assert.Equal(5, ctud.CV);
        ctud.CU = false; ctud.CD = false; ctud.CD = true; ctud.Выполнение();
        Assert.Equal(4, ctud.CV);
        Assert.False(ctud.QU);

        var ulint = new CTUD_ULINT { PV = UInt64.MaxValue, LD = true };
        ulint.Выполнение();
        // Counting up from UInt64.MaxValue holds there.
        ulint.LD = false; ulint.CU = true; ulint.Выполнение();
        Assert.Equal(UInt64.MaxValue, ulint.CV);
        Assert.True(ulint.QU);
        ulint.R = true; ulint.Выполнение();
        // CU is cleared first so only CD rises; from 0 the count stays at 0 instead of wrapping.
        ulint.R = false; ulint.CU = false; ulint.CD = true; ulint.Выполнение();
        Assert.Equal(0UL, ulint.CV);
        Assert.True(ulint.QD);

        var udint = new CTD_UDINT { PV = 1, LD = true };
        udint.Выполнение();
        udint.LD = false;
        // Two decrements from 1 stop at 0U.
        for (int i = 0; i < 2; i++) { udint.CD = false; udint.CD = true; udint.Выполнение(); }
        Assert.Equal(0U, udint.CV);
        Assert.True(udint.Q);

        var lint = new CTD_LINT { PV = Int64.MinValue, LD = true };
        lint.Выполнение();
        lint.LD = false; lint.CD = true; lint.Выполнение();
        Assert.Equal(Int64.MinValue, lint.CV);

        var dint = new CTU_DINT { PV = 1 };
        dint.CU = true; dint.Выполнение();
        Assert.True(dint.Q);
    }

    [Fact]
    public void L2_EdgeDetection()
    {
        var r = new R_TRIG();
        // R_TRIG starts with a false history, so a true first input counts as an edge.
        Assert.True(r.Выполнение(true));
        Assert.False(r.Выполнение(true));
        Assert.False(r.Выполнение(false));
        Assert.True(r.Выполнение(true));

        var f = new F_TRIG();
        // F_TRIG also starts false, so an initial true is no falling edge; the false that follows
        // is one.
        Assert.False(f.Выполнение(true));
        Assert.True(f.Выполнение(false));
        Assert.False(f.Выполнение(false));

        // R_EDGE converts implicitly from bool; the first true reads as an edge, and assigning
        // true again reads false because nothing changed.
        R_EDGE rising = true;
        Assert.True(rising.Value);
        rising.Value = true;
        Assert.False(rising.Value);

        F_EDGE falling = true;
        Assert.False(falling.Value);
        falling.Value = false;
        Assert.True(falling.Value);
    }

    [Fact]
    public void L3_Bistables()
    {
        // RS is reset-dominant: with S and R1 both true, Q1 is false. Once R1 falls, S sets Q1,
        // which holds after S falls too.
        var rs = new RS { S = true, R1 = true };
        rs.Выполнение();
        Assert.False(rs.Q1);
        rs.R1 = false; rs.Выполнение();
        rs.S = false; rs.Выполнение();
        Assert.True(rs.Q1);
        rs.R1 = true; rs.Выполнение();
        Assert.False(rs.Q1);

        // SR is set-dominant: S1 and R together give true, and R clears Q1 only after S1 falls.
        var sr = new SR { S1 = true, R = true };
        sr.Выполнение();
        Assert.True(sr.Q1);
        sr.S1 = false; sr.Выполнение();
        Assert.False(sr.Q1);
    }

    [Fact]
    public void L4_Timers()
    {
        var ton = new TON { PT = Pt, IN = true };
        ton.Выполнение();
        Assert.False(ton.Q);
        // Once Q rises, ET is expected to equal Pt exactly.
        Assert.True(WaitFor(() => { ton.Выполнение(); return ton.Q; }));
        Assert.Equal(Pt, ton.ET);
        ton.IN = false; ton.Выполнение();
        Assert.False(ton.Q);
        Assert.Equal(TimeSpan.Zero, ton.ET);

        var tof = new TOF { PT = Pt, IN = true };
        tof.Выполнение();
        Assert.True(tof.Q);
        // TOF keeps Q for PT after IN falls, then clears it with ET at the preset.
        tof.IN = false; tof.Выполнение();
        Assert.True(tof.Q);
        Assert.True(WaitFor(() => { tof.Выполнение(); return !tof.Q; }));
        Assert.Equal(Pt, tof.ET);

        var tp = new TP { PT = Pt, IN = true };
        tp.Выполнение();
        Assert.True(tp.Q);
        // The pulse started by the rising IN goes on after IN falls.
        tp.IN = false; tp.Выполнение();
        Assert.True(tp.Q);
        // Raising IN again during the pulse does not restart it: the pulse ends after PT even with
        // IN held, and ET stays at PT until IN drops.
        tp.IN = true;
        Assert.True(WaitFor(() => { tp.Выполнение(); return !tp.Q; }));
        Assert.Equal(Pt, tp.ET);
        tp.IN = false; tp.Выполнение();
        Assert.Equal(TimeSpan.Zero, tp.ET);
        // A new rising edge after ET is cleared starts another pulse.
        tp.IN = true; tp.Выполнение();
        Assert.True(tp.Q);
    }

    [Fact]
    public void L5_ActionControl()
    {
        var n = new ActionControl();
        n.Invoke(); // the first call pulses A, as the falling-edge triggers start with no history
        n.Invoke();
        Assert.False(n.A);
        // N drives Q directly; when N falls, A stays true for one more call before it clears.
        n.N = true; n.Invoke();
        Assert.True(n.Q && n.A);
        n.N = false; n.Invoke();
        Assert.False(n.Q);
        Assert.True(n.A);
        n.Invoke();
        Assert.False(n.A);
        n.N = true; n.R = true; n.Invoke();
        Assert.False(n.Q);

        // S keeps the action on after S is cleared; only R ends it.
        var s = new ActionControl { S = true };
        s.Invoke();
        s.S = false; s.Invoke();
        Assert.True(s.Q);
        s.R = true; s.Invoke();
        Assert.False(s.Q);

        // P gives Q for one call only.
        var p = new ActionControl { P = true };
        p.Invoke();
        Assert.True(p.Q);
        p.Invoke();
        Assert.False(p.Q);

        var pulses = new ActionControl();
        pulses.Invoke(); pulses.Invoke();
        // P1 pulses A on its rising edge without setting Q; P0 pulses A when it falls, not while
        // it is held.
        pulses.P1 = true; pulses.Invoke();
        Assert.True(pulses.A);
        Assert.False(pulses.Q);
        pulses.Invoke();
        Assert.False(pulses.A);
        pulses.P0 = true; pulses.Invoke();
        Assert.False(pulses.A);
        pulses.P0 = false; pulses.Invoke();
        Assert.True(pulses.A);

        var l = new ActionControl { L = true, T = Pt };
        l.Invoke();
        Assert.True(l.Q);
        Assert.True(WaitFor(() => { l.Invoke(); return !l.Q; }));

        var d = new ActionControl { D = true, T = Pt };
        d.Invoke();
        Assert.False(d.Q);
        Assert.True(WaitFor(() => { d.Invoke(); return d.Q; }));

        // SD stores the request, so Q still comes on after T although SD was cleared after one
        // call.
        var sd = new ActionControl { SD = true, T = Pt };
        sd.Invoke();
        sd.SD = false; sd.Invoke();
        Assert.False(sd.Q);
        Assert.True(WaitFor(() => { sd.Invoke(); return sd.Q; }));

        // DS needs its input held until the delay ends; once Q is on, it stays on after DS clears,
        // until R.
        var ds = new ActionControl { DS = true, T = Pt };
        ds.Invoke();
        Assert.False(ds.Q);
        Assert.True(WaitFor(() => { ds.Invoke(); return ds.Q; }));
        ds.DS = false; ds.Invoke();
        Assert.True(ds.Q);
        ds.R = true; ds.Invoke();
        Assert.False(ds.Q);

        // SL stores the request but limits Q to T.
        var sl = new ActionControl { SL = true, T = Pt };
        sl.Invoke();
        sl.SL = false; sl.Invoke();
        Assert.True(sl.Q);
        Assert.True(WaitFor(() => { sl.Invoke(); return !sl.Q; }));
    }

    [Fact]
    public void L5_StepWithActionAssociations()
    {
        var reports = new List<string>();
        // Each association reports Invocation and Deactivation with its Q at that moment; the
        // final list checks both the order and these values.
        var stored = new ActionAssociation { S = true };
        stored.Invocation = (q, a) => reports.Add("S " + q);
        stored.Deactivation = q => reports.Add("S off " + q);
        var normal = new ActionAssociation { N = true };
        normal.Invocation = (q, a) => reports.Add("N " + q);
        normal.Deactivation = q => reports.Add("N off " + q);
        var step = new Step { ActionAssociations = new List<ActionAssociation> { stored, normal } };
        // ToString joins X and T with a colon; a new step shows False and zero time.
        Assert.Equal("False:00:00:00", step.ToString());

        // Activation has two phases: Activate alone leaves X false until Activating runs. A second
        // Activate while active throws a plain Exception, the exact type Assert.Throws<Exception>
        // requires.
        step.Activate();
        Assert.False(step.X);
        step.Activating();
        Assert.True(step.X);
        Assert.Throws<Exception>(() => step.Activate());
        Thread.Sleep(30); // T is not read while the step is active
        step.Invoke();
        // Deactivation also has two phases: X stays true until Deactivating.
        step.Deactivate();
        Assert.True(step.X);
        step.Deactivating();
        Assert.False(step.X);
        // T covers the active period, so the 30 ms sleep sets its lower bound.
        Assert.InRange(step.T, TimeSpan.FromMilliseconds(20), TimeSpan.FromSeconds(10));
        Assert.Equal("False:" + step.T, step.ToString());
        Assert.Throws<Exception>(() => step.Deactivate());
        // The stored action still has Q true when the step ends, while the normal one has already
        // dropped to false.
        Assert.Equal(new[] { "S True", "N True", "S off True", "N off False" }, reports);
    }
}
