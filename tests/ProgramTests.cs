/*
 * Exercises MAIN_PROGRAM in two ways: through the global instance that __RunMain.Main runs on its
 * own thread, and by calling Выполнение directly on fresh instances with different Tip_nagrev
 * settings and inputs.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void P1_StartRunsTheGlobalInstance()
    {
        // A background thread does not keep the test process alive after the test. The inputs are
        // set after the thread starts, and the loop polls for up to ten seconds until Включен
        // turns on.
        new Thread(() => __RunMain.Main()) { IsBackground = true }.Start();
        MAIN_PROGRAM program = MAIN_PROGRAMGlobal.MAIN_PROGRAM;
        program.PWM_E = 30;
        program.Tip_nagrev = 2;
        var watch = Stopwatch.StartNew();
        while (!program.Включен && watch.Elapsed < TimeSpan.FromSeconds(10))
            Thread.Sleep(5);
        Assert.True(program.Включен);
        Assert.Equal(30, program.Мощность);
    }

    [Fact]
    public void P2_HeatingPower()
    {
        // With Tip_nagrev 2, PWM_E goes through unchanged to Мощность; Tip_nagrev 4 with PWM_E 0
        // turns Включен off.
        var program = new MAIN_PROGRAM { Tip_nagrev = 2, PWM_E = 37 };
        program.Выполнение();
        Assert.Equal(37, program.Мощность);
        Assert.True(program.Включен);
        program.Tip_nagrev = 4; program.PWM_E = 0;
        program.Выполнение();
        Assert.False(program.Включен);

        program = new MAIN_PROGRAM { Tip_nagrev = 3, OgrP = 50, PWM_E = 80, Pst_1 = 50, Pst_2 = 10, Pst_3 = 5, Pst_4 = 5, Rst3 = true, Rst4 = true };
        program.Выполнение();
        Assert.Equal(40, program.Мощность); // Rst3 and Rst4 count only with Rst2
        program.Rst2 = true; program.Rst4 = false;
        program.Выполнение();
        Assert.Equal(55, program.Мощность);
        program.Rst4 = true;
        program.Выполнение();
        Assert.Equal(120, program.Мощность);

        program = new MAIN_PROGRAM { Tip_nagrev = 5, PWM_E = 100, Pst_1 = 50, Pst_2 = 50, Pst_3 = 50, Pst_4 = 100, Rst2 = true, Rst3 = true, Rst4 = true };
        program.Выполнение();
        // The precision argument 9 compares after rounding to nine decimal places; Мощность stays
        // at 100 after all four Pst values change.
        Assert.Equal(100, program.Мощность, 9);
        program.Pst_1 = program.Pst_2 = program.Pst_3 = program.Pst_4 = 10;
        program.Выполнение();
        Assert.Equal(100, program.Мощность, 9);
        Assert.True(program.Включен);

        // Switching Tip_nagrev to 1 with PWM_E 0 is expected to leave Мощность and Включен as they
        // were.
        program.Tip_nagrev = 1; program.PWM_E = 0;
        program.Выполнение();
        Assert.Equal(100, program.Мощность, 9);
        Assert.True(program.Включен);
    }
}
