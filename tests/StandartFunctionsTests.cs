/*
 * Checks the standard functions, imported with using static, one group per test: BCD, numeric
 * conversion and arithmetic, bits, selection and comparison, strings, time arithmetic and deep
 * cloning of arrays. The overload that runs follows the argument types written here, such as
 * (byte) or 2L, so changing a cast changes which function is tested.
 */
using System;
using SharpSupportLibrary;
using Xunit;
using static SharpSupportLibrary.StandartFunctions;

public class StandartFunctionsTests
{
    [Fact]
    public void L7_Bcd()
    {
        // Each hex nibble is one decimal digit, so 0x42 reads as 42.
        Assert.Equal(42, BYTE_BCD_TO_USINT(0x42));
        Assert.Equal(99, BYTE_BCD_TO_USINT(0x99));
        Assert.Equal(9999, WORD_BCD_TO_UINT(0x9999));
        Assert.Equal(12345678U, DWORD_BCD_TO_UDINT(0x12345678));
        Assert.Equal(99999999U, DWORD_BCD_TO_UDINT(0x99999999));
        Assert.Equal(4212345678UL, LWORD_BCD_TO_ULINT(0x4212345678));
        Assert.Equal(1234567812345678UL, LWORD_BCD_TO_ULINT(0x1234567812345678));
        Assert.Equal(9999999999999999UL, LWORD_BCD_TO_ULINT(0x9999999999999999));
        Assert.Equal(1234L, WORD_BCD_TO_INT(0x1234));
        Assert.Equal(0x1234L, INT_TO_BCD_WORD(1234));
        Assert.Equal(0x42, USINT_TO_BCD_BYTE((byte)42));
        // Encoding saturates at the largest BCD value: 100 and (sbyte)-1 give 0x99, and 10000 and
        // 100000000 give all nines.
        Assert.Equal(0x99, USINT_TO_BCD_BYTE((byte)100));
        Assert.Equal(0x99, USINT_TO_BCD_BYTE((sbyte)-1));
        Assert.Equal(0x1234, UINT_TO_BCD_WORD((ushort)1234));
        Assert.Equal(0x9999, UINT_TO_BCD_WORD((ushort)10000));
        Assert.Equal(0x12345678U, UDINT_TO_BCD_DWORD(12345678U));
        Assert.Equal(0x99999999U, UDINT_TO_BCD_DWORD(100000000U));
        Assert.Equal(0x9999999999999999UL, ULINT_TO_BCD_LWORD(9999999999999999UL));
    }

    [Fact]
    public void L8_Numbers()
    {
        Assert.Equal(-2, TRUNC(-2.7));
        // REAL_TO_INT rounds halves to even, so 2.5 gives 2 and 3.5 gives 4; TRUNC instead drops
        // the fraction toward zero.
        Assert.Equal(2, REAL_TO_INT(2.5));
        Assert.Equal(4, REAL_TO_INT(3.5));
        // REAL_TO_TIME takes milliseconds and drops the fraction, so 1500.9 gives 1500 ms.
        Assert.Equal(TimeSpan.FromMilliseconds(1500), REAL_TO_TIME(1500.9));
        Assert.Equal(TimeSpan.FromMilliseconds(7), REAL_TO_TIME(7L));
        Assert.Equal(TimeSpan.FromMilliseconds(7), REAL_TO_TIME(7UL));
        // 15005000 ticks at 10000 ticks per millisecond is 1500.5 ms; TIME_TO_ULINT drops the .5.
        Assert.Equal(1500.5, TIME_TO_REAL(TimeSpan.FromTicks(15005000)));
        Assert.Equal(1500UL, TIME_TO_ULINT(TimeSpan.FromTicks(15005000)));
        Assert.Equal(-1500L, TIME_TO_LINT(TimeSpan.FromMilliseconds(-1500)));
        // Integer narrowing wraps (300 − 256 = 44, 70000 − 65536 = 4464, −1 becomes
        // UInt32.MaxValue), while floating inputs are cut toward zero, as 2.9 → 2 and −3.9 → −3.
        Assert.Equal(44, TO_BYTE(300L));
        Assert.Equal(4464, TO_WORD(70000L));
        Assert.Equal(UInt32.MaxValue, TO_DWORD(-1L));
        Assert.Equal(2, TO_BYTE(2.9));
        Assert.Equal(65535, TO_WORD(65535.5));
        Assert.Equal(7U, TO_DWORD(7.9));
        Assert.Equal(5UL, TO_LWORD(5.5));
        Assert.Equal(0xFF, TO_BYTE(0x1FFUL));
        Assert.Equal(0xFFFF, TO_WORD(0x1FFFFUL));
        Assert.Equal(1U, TO_DWORD(0x100000001UL));
        Assert.Equal(-2L, TO_LINT(-2.5));
        Assert.Equal(-3, TO_SINT(-3.9));
        Assert.Equal(1000, TO_INT(1000.1));
        Assert.Equal(100000, TO_DINT(100000.7));
        Assert.Equal(0.5f, TO_REAL(0.5));
        // The expected text puts a space before each argument.
        Assert.Equal(" a 1", TO_STRING("a", 1));

        Assert.Equal(6L, ADD(1L, 2L, 3L));
        Assert.Equal(4.0, ADD(1.5, 2.5));
        Assert.Equal(24L, MUL(2L, 3L, 4L));
        // An empty product is 1.
        Assert.Equal(1L, MUL(new long[0]));
        Assert.Equal(3.0, MUL(1.5, 2.0));
        Assert.Equal(-2L, SUB(5L, 7L));
        Assert.Equal(0.5, SUB(1.0, 0.5));
        // Integer division truncates and throws on zero, while double division gives infinity; MOD
        // keeps the sign of the dividend, so −7 mod 3 is −1.
        Assert.Equal(3L, DIV(7L, 2L));
        Assert.Equal(double.PositiveInfinity, DIV(1.0, 0.0));
        Assert.Throws<DivideByZeroException>(() => DIV(1L, 0L));
        Assert.Equal(-1L, MOD(-7L, 3L));
        Assert.Equal(1024.0, EXPT(2.0, 10.0));
        Assert.Equal("x", MOVE("x"));

        Assert.Equal(2.5, ABS(-2.5));
        Assert.Equal(3L, ABS(-3L));
        Assert.Equal(3.0, SQRT(9.0));
        // The third argument is the number of decimal places compared.
        Assert.Equal(1.0, LN(Math.E), 12);
        Assert.Equal(3.0, LOG(1000.0), 12);
        Assert.Equal(Math.E, EXP(1.0), 12);
        Assert.Equal(1.0, SIN(Math.PI / 2), 12);
        Assert.Equal(-1.0, COS(Math.PI), 12);
        Assert.Equal(1.0, TAN(Math.PI / 4), 12);
        Assert.Equal(Math.PI / 2, ASIN(1.0), 12);
        Assert.Equal(Math.PI, ACOS(-1.0), 12);
        Assert.Equal(Math.PI / 4, ATAN(1.0), 12);
    }

    [Fact]
    public void L9_Bits()
    {
        // Shifts stay within the argument's width: a byte loses the top bit of 0x81, while the
        // ushort keeps 0x100.
        Assert.Equal(0x02, SHL((byte)0x81, 1));
        Assert.Equal(0x0100, SHL((ushort)0x80, 1));
        Assert.Equal(0x10U, SHL(1U, 4));
        // A shift by 64 is expected to leave the value unchanged, and ROR by 65 acts as ROR by 1,
        // so counts wrap at the bit width.
        Assert.Equal(1UL, SHL(1UL, 64));
        Assert.Equal(-4L, SHL(-1L, 2));
        Assert.Equal(1, SHR((ushort)0x8000, 15));
        // Signed right shift keeps the sign: −8 gives −4.
        Assert.Equal(-4L, SHR(-8L, 1));
        // Rotation carries bits around: 0x81 rotated left gives 0x03, and rotated right gives
        // 0xC0.
        Assert.Equal(0x03, ROL((byte)0x81, 1));
        Assert.Equal(0xC0, ROR((byte)0x81, 1));
        Assert.Equal(1U, ROL(0x80000000U, 1));
        Assert.Equal(0x8000000000000000UL, ROR(1UL, 65));
        Assert.Equal(0x0003, ROL((ushort)0x8001, 1));
        Assert.Equal(0x40000000, ROR(1, 2));
        // Signed rotation works on the bit pattern. −2 has every bit set but bit 0, so rotating it
        // right by 1 moves the zero into the sign bit and gives MaxValue. Rotating a 16-bit −2
        // left by 15 equals rotating it right by 1 and gives 0x7FFF.
        Assert.Equal(long.MaxValue, ROR(-2L, 1));
        Assert.Equal(int.MaxValue, ROR(-2, 1));
        Assert.Equal((short)0x7FFF, ROL((short)-2, 15));
        Assert.Equal((sbyte)0x7F, ROL((sbyte)-2, 7));
        Assert.Equal(0x30UL, AND(0xF0UL, 0x3CUL));
        Assert.Equal(3L, OR(1L, 2L));
        Assert.Equal(0xCCUL, XOR(0xF0UL, 0x3CUL));
        // XOR of three trues is true because the count of true inputs is odd.
        Assert.True(XOR(true, true, true));
        Assert.False(AND(true, false));
        Assert.True(OR(false, true));
        Assert.Equal(0xF0, NOT((byte)0x0F));
        Assert.Equal(-1L, NOT(0L));
        Assert.False(NOT(true));
        Assert.True(GetBit(4UL, 2));
        // Bit 63 of −1 is the sign bit, so it reads true.
        Assert.True(GetBit(-1L, 63));
        Assert.Equal(8UL, SetBit(0UL, 3, true));
        Assert.Equal(0xFEL, SetBit(0xFFL, 0, false));
        Assert.True(BYTE_TO_BOOL(2));
        Assert.False(BYTE_TO_BOOL(0));
        Assert.Equal(1, BOOL_TO_BYTE(true));
    }

    [Fact]
    public void L10_SelectionAndComparison()
    {
        Assert.Equal("a", SEL(false, "a", "b"));
        Assert.Equal("b", SEL(true, "a", "b"));
        Assert.Equal(7, MAX(3, 7, 5));
        Assert.Equal(3, MIN(3, 7, 5));
        // The arguments are minimum, input and maximum, so 15 clamps to 10 and −3 clamps to 0.
        Assert.Equal(10, LIMIT(0, 15, 10));
        Assert.Equal(0, LIMIT(0, -3, 10));
        Assert.Equal(5, LIMIT(0, 5, 10));
        // MUX counts from zero, so 1 picks "b" and 3 is out of range.
        Assert.Equal("b", MUX(1, "a", "b", "c"));
        Assert.Throws<IndexOutOfRangeException>(() => MUX(3, "a", "b", "c"));
        // A comparison must hold for each adjacent pair, so 3, 1, 2 fails at 1 > 2. A single
        // argument has no pair and gives true.
        Assert.True(GT(3, 2, 1));
        Assert.False(GT(3, 1, 2));
        Assert.True(GE(2, 2, 1));
        Assert.True(EQ(4, 4, 4));
        Assert.False(EQ(4, 4, 5));
        Assert.True(LE("a", "b", "b"));
        Assert.False(LT(1, 1));
        Assert.True(NE(1, 2));
        Assert.True(GT(1));
    }

    [Fact]
    public void L11_Strings()
    {
        Assert.Equal(3, LEN("ABC"));
        // Positions are one-based: MID takes 2 characters from position 2, DELETE removes 2 from
        // position 2, REPLACE puts XY over 2 characters from position 2, and INSERT adds after the
        // second character.
        Assert.Equal("AB", LEFT("ABCDE", 2));
        Assert.Equal("DE", RIGHT("ABCDE", 2));
        Assert.Equal("BC", MID("ABCDE", 2, 2));
        Assert.Equal("abcde", CONCAT("ab", "cd", "e"));
        Assert.Equal("ABCDE", INSERT("ABE", "CD", 2));
        Assert.Equal("ADE", DELETE("ABCDE", 2, 2));
        Assert.Equal("AXYDE", REPLACE("ABCDE", "XY", 2, 2));
        // FIND returns a one-based position, or 0 when the text is not there.
        Assert.Equal(3, FIND("ABCDE", "CD"));
        Assert.Equal(0, FIND("ABC", "X"));
    }

    [Fact]
    public void L12_TimeAndDate()
    {
        var dt = new DateTime(2026, 1, 2, 10, 30, 0);
        var earlier = new DateTime(2026, 1, 1, 9, 0, 0);
        var hour = TimeSpan.FromHours(1);
        Assert.Equal(new DateTime(2026, 1, 2, 11, 30, 0), ADD(dt, hour));
        Assert.Equal(TimeSpan.FromMinutes(90), ADD(hour, TimeSpan.FromMinutes(30)));
        Assert.Equal(TimeSpan.FromMinutes(30), SUB(hour, TimeSpan.FromMinutes(30)));
        Assert.Equal(TimeSpan.FromMinutes(30), SUB_TIME(hour, TimeSpan.FromMinutes(30)));
        // One day, one hour and thirty minutes lie between the two stamps.
        var between = new TimeSpan(1, 1, 30, 0);
        Assert.Equal(between, SUB(dt, earlier));
        Assert.Equal(between, SUB_DATE_DATE(dt, earlier));
        Assert.Equal(between, SYB_TOD_TOD(dt, earlier));
        Assert.Equal(between, SYB_DT_DT(dt, earlier));
        var hourBefore = new DateTime(2026, 1, 2, 9, 30, 0);
        Assert.Equal(hourBefore, SUB(dt, hour));
        Assert.Equal(hourBefore, SUB_TOD_TIME(dt, hour));
        Assert.Equal(hourBefore, SUB_DT_TIME(dt, hour));
        Assert.Equal(TimeSpan.FromMinutes(90), MUL(hour, 1.5));
        Assert.Equal(TimeSpan.FromHours(2), MUL(hour, 2L));
        // 60 minutes / 2.5 = 24 minutes.
        Assert.Equal(TimeSpan.FromMinutes(24), DIV(hour, 2.5));
        Assert.Equal(TimeSpan.FromMinutes(15), DIV(hour, 4L));
        // The date comes from dt and the time of day from the span.
        Assert.Equal(new DateTime(2026, 1, 2, 8, 0, 0), CONCAT_DATE_TOD(dt, TimeSpan.FromHours(8)));
        Assert.Equal(new TimeSpan(10, 30, 0), DT_TO_TOD(dt));
        Assert.Equal(new DateTime(2026, 1, 2), DT_TO_DATE(dt));
        // TIME() is evaluated before either DateTime.Now argument, so the upper bound is read
        // after it; the window allows one minute.
        Assert.InRange(TIME().Ticks, DateTime.Now.Ticks - TimeSpan.TicksPerMinute, DateTime.Now.Ticks);
    }

    /// <summary>
    /// A minimal IDeepClonable whose DeepClone returns a new instance with the same V.
    /// </summary>
    class Clonable : IDeepClonable
    {
        public int V;
        public object DeepClone() => new Clonable { V = V };
    }

    [Fact]
    public void L14_DeepClone()
    {
        var element = new Clonable { V = 5 };
        var plain = new object();
        // Elements that implement IDeepClonable are expected to be cloned, while other objects
        // keep the same reference.
        var clones = (object[])new object[] { element, plain }.DeepClone<object>();
        Assert.NotSame(element, clones[0]);
        Assert.Equal(5, ((Clonable)clones[0]).V);
        Assert.Same(plain, clones[1]);

        // Multidimensional arrays come back as new arrays with the same shape and contents.
        var grid = new int[,] { { 1, 2, 3 }, { 4, 5, 6 } };
        var gridClone = (int[,])grid.DeepClone<int>();
        Assert.NotSame(grid, gridClone);
        Assert.Equal(grid, gridClone);

        var cube = new int[2, 2, 2];
        cube[1, 0, 1] = 7;
        var cubeClone = (int[,,])cube.DeepClone<int>();
        Assert.Equal(7, cubeClone[1, 0, 1]);
        Assert.Equal(cube.Length, cubeClone.Length);
    }
}
