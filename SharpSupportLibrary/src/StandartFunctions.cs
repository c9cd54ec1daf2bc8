/*
 * Implements a flat set of PLC standard functions as static overloads: BCD packing and unpacking,
 * numeric and time conversions, arithmetic, shifts and rotations, bitwise logic, selection,
 * comparison chains, string editing with one-based positions, and date and time arithmetic. Every
 * method works only on its arguments, except TIME, which reads the system clock. The 64-bit BCD
 * conversions are built from the 32-bit ones, LIMIT from MIN and MAX, REPLACE from DELETE and
 * INSERT, and every comparison from one private neighbour-checking helper. Overloads per integer
 * width make truncation and sign behaviour follow the chosen C# type.
 */
using System;
using System.Linq;

namespace SharpSupportLibrary
{
    public static class StandartFunctions
    {
        /// <param name="bcd"> 0..99</param>
        public static byte BYTE_BCD_TO_USINT(byte bcd)
        {
            // The low nibble is the ones digit; after dividing by 16 the high nibble is the tens
            // digit, so 0x47 gives 7 + 10*4 = 47.
            byte lowerNibble = (byte)(bcd % 0x10);
            bcd /= 0x10;
            return (byte) (lowerNibble + 10 * bcd);
        }

        /// <param name="bcd">0..9999</param>
        public static ushort WORD_BCD_TO_UINT(ushort bcd)
        {
            // Each step adds the next nibble at the next power of ten, so the variables hold
            // running totals rather than single nibbles: 0x1234 gives 4, then 34, then 234, then
            // 1234.
            ushort lowerNibble = (ushort) (bcd%0x10);
            bcd /= 0x10;
            ushort secondNibble = (ushort) (lowerNibble + 10*(bcd%0x10));
            bcd /= 0x10;
            ushort thirdNibble = (ushort) (secondNibble + 100*(bcd%0x10));
            bcd /= 0x10;
            return (ushort) (thirdNibble + 1000*bcd);
        }
        
        /// <param name="bcd">0..99999999</param>
        public static uint DWORD_BCD_TO_UDINT(uint bcd)
        {
            // Uses the same running-total scheme over eight nibbles. After seven divisions by 16
            // only the top nibble is left and is weighted by 10^7, so 0x12345678 gives 12345678.
            uint lowerNibble = bcd%0x10;
            bcd /= 0x10;
            uint secondNibble = lowerNibble + 10*(bcd%0x10);
            bcd /= 0x10;
            uint thirdNibble = secondNibble + 100*(bcd%0x10);
            bcd /= 0x10;
            uint fourthNibble = thirdNibble + 1000 * (bcd % 0x10);
            bcd /= 0x10;
            uint fifthNibble = fourthNibble + 10000*(bcd%0x10);
            bcd /= 0x10;
            uint sixthNibble = fifthNibble + 100000*(bcd%0x10);
            bcd /= 0x10;
            uint seventhNibble = sixthNibble + 1000000*(bcd%0x10);
            bcd /= 0x10;
            return seventhNibble + 10000000*bcd;
        }

        public static ulong LWORD_BCD_TO_ULINT(ulong bcd)
        {
            const ulong _2toThe16 = 0x10000; //2^16
            ulong _2toThe32 = _2toThe16*_2toThe16;

            // Decodes the low and high 32-bit halves separately as eight BCD digits each, then
            // weights the high half by 10^8: 0x0000000100000002 gives 2 + 1*100000000 = 100000002.
            ulong lowerWord = DWORD_BCD_TO_UDINT((uint) (bcd%_2toThe32));
            bcd /= _2toThe32;
            return lowerWord + 100000000UL*DWORD_BCD_TO_UDINT((uint) bcd);
        }

        /// <summary>
        /// The signed argument is reinterpreted as a byte, so -1 becomes 255 and comes back as
        /// 0x99.
        /// </summary>
        public static byte USINT_TO_BCD_BYTE(sbyte value)
        {
            return USINT_TO_BCD_BYTE((byte)value);
        }
        public static byte USINT_TO_BCD_BYTE(byte value)
        {
            // The ones digit goes into the low nibble and the quotient into the high nibble, so 47
            // gives 0x47.
            byte bcd = (byte)(value % 10);
            value /= 0x0A;
            bcd = (byte) (bcd + 0x10 * value);
            // A quotient above 9 means the value was 100 or more, and the result saturates: 123
            // leaves 12 and gives 0x99.
            if (value > 9) bcd = 0x99;
            return bcd;
        }

        /// <summary>
        /// A negative value wraps in the cast, so -1 becomes 65535 and saturates to 0x9999.
        /// </summary>
        public static ushort UINT_TO_BCD_WORD(Int16 v)
        {
            return UINT_TO_BCD_WORD((ushort) v);
        }
        public static ushort UINT_TO_BCD_WORD(ushort value)
        {
            // Packs one decimal digit per nibble from the bottom up: 1234 gives 0x4, 0x34, 0x234,
            // then 0x1234.
            ushort bcd = (ushort)(value % 10);
            value /= 0x0A;
            bcd = (ushort)(bcd + 0x10 * (value % 10));
            value /= 0x0A;
            bcd = (ushort)(bcd + 0x100 * (value % 10));
            value /= 0x0A;
            bcd = (ushort)(bcd + 0x1000 * value);
            // After three divisions the remainder is the thousands digit. If it is above 9 (inputs
            // of 10000 or more, e.g. 12345 leaves 12), the result saturates to 0x9999.
            if (value > 9) bcd = 0x9999;
            return bcd;
        }

        /// <summary>
        /// A negative input is reinterpreted as a large unsigned value and therefore saturates.
        /// </summary>
        public static uint UDINT_TO_BCD_DWORD(Int32 value)
        {
            return UDINT_TO_BCD_DWORD((uint) value);
        }

        public static uint UDINT_TO_BCD_DWORD(uint value)
        {
            // Uses the same bottom-up packing over eight digits. Whatever remains after seven
            // divisions becomes the top nibble, and anything above 9 (inputs of 100000000 or more)
            // saturates to 0x99999999.
            uint bcd = (value % 10);
            value /= 0x0A;
            bcd += 0x10 * (value % 10);
            value /= 0x0A;
            bcd += 0x100 * (value % 10);
            value /= 0x0A;
            bcd += 0x1000 * (value % 10);
            value /= 0x0A;
            bcd += 0x10000 * (value % 10);
            value /= 0x0A;
            bcd += 0x100000 * (value % 10);
            value /= 0x0A;
            bcd += 0x1000000 * (value % 10);
            value /= 0x0A;
            bcd += 0x10000000 * value;
            if (value > 9) bcd = 0x99999999;
            return bcd;
        }
        /// <summary>
        /// The signed argument is reinterpreted as unsigned before packing.
        /// </summary>
        public static ulong ULINT_TO_BCD_LWORD(Int64 value)
        {
            return ULINT_TO_BCD_LWORD((ulong) value);
        }
        public static ulong ULINT_TO_BCD_LWORD(ulong value)
        {
            const ulong _2toThe16 = 0x10000; //2^16
            ulong _2toThe32 = _2toThe16 * _2toThe16;

            // Splits at 10^8: the low eight decimal digits go into the low 32 bits and the rest,
            // packed the same way, into the high 32 bits. For example, 123456789 gives 0x23456789
            // + 0x1 * 2^32 = 0x123456789.
            ulong result = UDINT_TO_BCD_DWORD((uint)(value % 100000000));
            value /= 100000000;
            return result + _2toThe32* UDINT_TO_BCD_DWORD((uint) value);
        }

        public static string TO_STRING(params object[] objects)
        {
            // The empty seed plus a space before every item gives a leading space: TO_STRING(1,
            // "a") returns " 1 a", and no arguments returns an empty string.
            return objects.Aggregate("", (res, next) => res + " " + next);
        }

        public static long TRUNC(double d)
        {
            // Drops the fraction toward zero, so -2.7 gives -2.
            return (long)Math.Truncate(d);
        }

        public static long REAL_TO_INT(double d)
        {
            // Math.Round without a mode rounds midpoints to the even neighbour: 2.5 gives 2 and
            // 3.5 gives 4.
            return (long)Math.Round(d);
        }

        public static TimeSpan REAL_TO_TIME(double d)
        {
            // The argument is read as milliseconds, and the int cast drops its fraction: 1500.9
            // gives 1.5 seconds.
            return new TimeSpan(0, 0, 0, 0, (int)d);
        }

        /// <summary>
        /// The integer overloads also read milliseconds through an int cast.
        /// </summary>
        public static TimeSpan REAL_TO_TIME(long d)
        {
            return new TimeSpan(0, 0, 0, 0, (int)d);
        }
        public static TimeSpan REAL_TO_TIME(ulong d)
        {
            return new TimeSpan(0, 0, 0, 0, (int)d);
        }

        /// <summary>
        /// TotalMilliseconds keeps fractions; the ULINT and LINT variants below drop them toward
        /// zero through their casts.
        /// </summary>
        public static double TIME_TO_REAL(TimeSpan timeSpan)
        {
            return timeSpan.TotalMilliseconds;
        }

        public static ulong TIME_TO_ULINT(TimeSpan timeSpan)
        {
            return (ulong)timeSpan.TotalMilliseconds;
        }

        public static long TIME_TO_LINT(TimeSpan timeSpan)
        {
            return (long)timeSpan.TotalMilliseconds;
        }

        public static long WORD_BCD_TO_INT(long word)
        {
            // Only the low 16 bits of the argument are decoded, as four BCD digits.
            return WORD_BCD_TO_UINT((ushort)word);
        }

        public static long INT_TO_BCD_WORD(long l)
        {
            // The argument is cut to 16 bits first, so 70000 becomes 4464 and is packed as 0x4464.
            return UINT_TO_BCD_WORD((ushort)l);
        }

        public static double ABS(double d)
        {
            return Math.Abs(d);
        }

        public static long ABS(long l)
        {
            // Math.Abs throws OverflowException for long.MinValue, which has no positive
            // counterpart.
            return Math.Abs(l);
        }

        public static double SQRT(double d)
        {
            return Math.Sqrt(d);
        }
        
        /// <summary>
        /// LN is the natural logarithm; LOG is the base-10 logarithm.
        /// </summary>
        public static double LN(double d)
        {
            return Math.Log(d);
        }

        public static double LOG(double d)
        {
            return Math.Log10(d);
        }

        public static double EXP(double d)
        {
            return Math.Exp(d);
        }

        /// <summary>
        /// The trigonometric functions take and return angles in radians.
        /// </summary>
        public static double SIN(double d)
        {
            return Math.Sin(d);
        }

        public static double COS(double d)
        {
            return Math.Cos(d);
        }

        public static double TAN(double d)
        {
            return Math.Tan(d);
        }

        public static double ASIN(double d)
        {
            return Math.Asin(d);
        }

        public static double ACOS(double d)
        {
            return Math.Acos(d);
        }

        public static double ATAN(double d)
        {
            return Math.Atan(d);
        }

        public static long ADD(params long[] longs)
        {
            // Enumerable.Sum over longs is checked and throws OverflowException on overflow. An
            // empty call returns 0, as does the double overload.
            return longs.Sum();
        }

        public static double ADD(params double[] doubles)
        {
            return doubles.Sum();
        }

        public static TimeSpan ADD(params TimeSpan[] timeSpans)
        {
            // Aggregate without a seed throws InvalidOperationException when no spans are passed;
            // a single span is returned as is.
            return timeSpans.Aggregate((res, next) => res + next);
        }

        /// <returns>Произведение. При пустом наборе - 1</returns>
        public static long MUL(params long[] longs)
        {
            // MUL(2, 3, 4) computes 1*2*3*4 = 24.
            return longs.Aggregate(1L, (res, next) => res * next);
        }

        /// <returns>Произведение. При пустом наборе - 1</returns>
        public static double MUL(params double[] doubles)
        {
            return doubles.Aggregate(1.0, (res, next) => res * next);
        }

        public static long SUB(long in1, long in2)
        {
            return in1 - in2;
        }

        public static double SUB(double in1, double in2)
        {
            return in1 - in2;
        }

        /// <summary>
        /// Floating-point division by zero gives infinity or NaN instead of throwing.
        /// </summary>
        public static double DIV(double l1, double l2)
        {
            return l1 / l2;
        }

        /// <summary>
        /// Integer division truncates toward zero (-7 / 2 is -3) and throws DivideByZeroException
        /// for a zero divisor.
        /// </summary>
        public static long DIV(long l1, long l2)
        {
            return l1 / l2;
        }

        /// <summary>
        /// The remainder takes the sign of the dividend, so -7 mod 3 is -1; a zero divisor throws
        /// DivideByZeroException.
        /// </summary>
        public static long MOD(long l1, long l2)
        {
            return l1 % l2;
        }

        public static double EXPT(double d1, double d2)
        {
            return Math.Pow(d1, d2);
        }

        /// <summary>
        /// Returns its argument; for reference types the caller gets the same object, not a copy.
        /// </summary>
        public static ANY MOVE<ANY>(ANY @in)
        {
            return @in;
        }

        /// <summary>
        /// The count is cast to int, and C# masks it to the low 6 bits for 64-bit operands and 5
        /// bits for 32-bit ones, so SHL(x, 64) on a ulong returns x unchanged.
        /// </summary>
        public static ulong SHL(ulong @in, long n)
        {
            return @in << (int)n;
        }
        public static uint SHL(uint @in, long n)
        {
            return @in << (int)n;
        }
        public static ushort SHL(ushort @in, long n)
        {
            return (ushort)(@in << (int)n);
        }
        /// <summary>
        /// Narrow operands are widened to int, shifted, then truncated, so bits pushed past the
        /// type's width are lost: SHL((byte)0x81, 1) gives 0x02.
        /// </summary>
        public static byte SHL(byte @in, long n)
        {
            return (byte)(@in << (int)n);
        }

        public static ulong SHR(ulong @in, long n)
        {
            return @in >> (int)n;
        }
        public static uint SHR(uint @in, long n)
        {
            return @in >> (int)n;
        }
        public static ushort SHR(ushort @in, long n)
        {
            return (ushort)(@in >> (int)n);
        }
        public static byte SHR(byte @in, long n)
        {
            return (byte)(@in >> (int)n);
        }

        /// <summary>
        /// The count is reduced modulo the width, and a zero count returns the input. Otherwise the
        /// bits shifted out on one side are ORed back in from the other, so ROR(1UL, 1) gives
        /// 0x8000000000000000.
        /// </summary>
        public static ulong ROR(ulong @in, long n)
        {
            int mn = ((int)n) % 64;
            return mn == 0 ? @in : (@in >> mn) | (@in << (64 - mn));
        }
        public static ulong ROL(ulong @in, long n)
        {
            int mn = ((int)n) % 64;
            return mn == 0 ? @in : (@in << mn) | (@in >> (64 - mn));
        }

        public static uint ROR(uint @in, long n)
        {
            int mn = ((int)n) % 32;
            return mn == 0 ? @in : (@in >> mn) | (@in << (32 - mn));
        }
        public static uint ROL(uint @in, long n)
        {
            int mn = ((int)n) % 32;
            return mn == 0 ? @in : (@in << mn) | (@in >> (32 - mn));
        }

        public static ushort ROR(ushort @in, long n)
        {
            int mn = ((int)n) % 16;
            return mn == 0 ? @in : (ushort)((@in >> mn) | (@in << (16 - mn)));
        }
        public static ushort ROL(ushort @in, long n)
        {
            int mn = ((int)n) % 16;
            return mn == 0 ? @in : (ushort)((@in << mn) | (@in >> (16 - mn)))       ;
        }

        public static byte ROR(byte @in, long n)
        {
            int mn = ((int)n) % 8;
            // ROR((byte)0x01, 1) gives 0x00 | 0x80 = 0x80. ROL((byte)0x81, 1) computes 0x102 |
            // 0x01 and truncates it to 0x03.
            return mn == 0 ? @in : (byte)((@in >> mn) | (@in << (8 - mn)));
        }
        public static byte ROL(byte @in, long n)
        {
            int mn = ((int)n) % 8;
            return mn == 0 ? @in : (byte)((@in << mn) | (@in >> (8 - mn)));
        }

        public static long SHL(long @in, long n)
        {
            return @in << (int)n;
        }
        public static int SHL(int @in, long n)
        {
            return @in << (int)n;
        }
        public static short SHL(short @in, long n)
        {
            return (short)(@in << (int)n);
        }
        public static sbyte SHL(sbyte @in, long n)
        {
            return (sbyte)(@in << (int)n);
        }

        /// <summary>
        /// Right shift of a signed value is arithmetic and copies the sign bit, so SHR(-8, 1) gives
        /// -4.
        /// </summary>
        public static long SHR(long @in, long n)
        {
            return @in >> (int)n;
        }
        public static int SHR(int @in, long n)
        {
            return @in >> (int)n;
        }
        /// <summary>
        /// short and sbyte are sign-extended to int before shifting, so the same sign copying
        /// applies.
        /// </summary>
        public static short SHR(short @in, long n)
        {
            return (short)(@in >> (int)n);
        }
        public static sbyte SHR(sbyte @in, long n)
        {
            return (sbyte)(@in >> (int)n);
        }

        /// <summary>
        /// The right-hand part is shifted as ulong so the vacated high bits fill with zeros instead
        /// of sign copies: ROR(long.MinValue, 1) gives 0x4000000000000000.
        /// </summary>
        public static long ROR(long @in, long n)
        {
            int mn = ((int)n) % 64;
            return mn == 0 ? @in : (long)((ulong)@in >> mn) | (@in << (64 - mn));
        }
        public static long ROL(long @in, long n)
        {
            int mn = ((int)n) % 64;
            return mn == 0 ? @in : (@in << mn) | (long)((ulong)@in >> (64 - mn));
        }

        public static int ROR(int @in, long n)
        {
            int mn = ((int)n) % 32;
            return mn == 0 ? @in : (int)((uint)@in >> mn) | (@in << (32 - mn));
        }
        public static int ROL(int @in, long n)
        {
            int mn = ((int)n) % 32;
            return mn == 0 ? @in : (@in << mn) | (int)((uint)@in >> (32 - mn));
        }

        /// <summary>
        /// The value is cast to ushort before the right shift to avoid sign extension. The
        /// left-shifted part may carry extra high bits, which the final cast discards.
        /// </summary>
        public static short ROR(short @in, long n)
        {
            int mn = ((int)n) % 16;
            return mn == 0 ? @in : (short)(((ushort)@in >> mn) | (@in << (16 - mn)));
        }
        public static short ROL(short @in, long n)
        {
            int mn = ((int)n) % 16;
            return mn == 0 ? @in : (short)((@in << mn) | ((ushort)@in >> (16 - mn)))       ;
        }

        public static sbyte ROR(sbyte @in, long n)
        {
            int mn = ((int)n) % 8;
            // For sbyte 0x80 (-128) rotated right by 1, 0x80 >> 1 is 0x40 and -128 << 7 sets only
            // bits above the low byte, so the cast yields 0x40.
            return mn == 0 ? @in : (sbyte)(((byte)@in >> mn) | (@in << (8 - mn)));
        }
        public static sbyte ROL(sbyte @in, long n)
        {
            int mn = ((int)n) % 8;
            return mn == 0 ? @in : (sbyte)((@in << mn) | ((byte)@in >> (8 - mn)));
        }

        public static ulong OR(params ulong[] ulongs)
        {
            // Aggregate has no seed, so an empty argument list throws InvalidOperationException
            // and a single value is returned unchanged. The same holds for every AND and XOR
            // overload.
            return ulongs.Aggregate((res, next) => res | next);
        }

        public static long OR(params long[] longs)
        {
            return longs.Aggregate((res, next) => res | next);
        }
        public static bool OR(params bool[] bools)
        {
            return bools.Aggregate((res, next) => res | next);
        }

        public static ulong AND(params ulong[] ulongs)
        {
            return ulongs.Aggregate((res, next) => res & next);
        }

        public static long AND(params long[] longs)
        {
            return longs.Aggregate((res, next) => res & next);
        }
        public static bool AND(params bool[] bools)
        {
            return bools.Aggregate((res, next) => res & next);
        }

        public static ulong XOR(params ulong[] ulongs)
        {
            return ulongs.Aggregate((res, next) => res ^ next);
        }

        public static long XOR(params long[] longs)
        {
            return longs.Aggregate((res, next) => res ^ next);
        }
        
        public static bool XOR(params bool[] bools)
        {
            // Gives true when an odd number of the arguments are true.
            return bools.Aggregate((res, next) => res ^ next);
        }

        public static ulong NOT(ulong l)
        {
            return ~l;
        }
        public static uint NOT(uint l)
        {
            return ~l;
        }
        public static ushort NOT(ushort l)
        {
            // The complement is taken on the int-widened value and truncated back, so
            // NOT((byte)0x0F) gives 0xF0.
            return (ushort)~l;
        }
        public static byte NOT(byte l)
        {
            return (byte)~l;
        }


        public static long NOT(long l)
        {
            return ~l;
        }
        public static int NOT(int l)
        {
            return ~l;
        }
        public static short NOT(short l)
        {
            return (short)~l;
        }
        public static sbyte NOT(sbyte l)
        {
            return (sbyte)~l;
        }

        public static bool NOT(bool b)
        {
            return (!b);
        }

        public static ANY SEL<ANY>(bool g, ANY in0, ANY in1)
        {
            // A false g picks in0; a true g picks in1.
            return g ? in1 : in0;
        }

        public static ANY_ELEMENTARY MAX<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] elementarys)
        {
            // Uses Enumerable.Max, which orders elements by the type's default comparer.
            return elementarys.Max();
        }

        public static ANY_ELEMENTARY MIN<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] elementarys)
        {
            return elementarys.Min();
        }


        public static ANY_ELEMENTARY LIMIT<ANY_ELEMENTARY>(ANY_ELEMENTARY mn, ANY_ELEMENTARY @in, ANY_ELEMENTARY mx)
        {
            // Clamps in to the range mn to mx: LIMIT(0, 15, 10) gives MAX(15, 0) = 15, then
            // MIN(15, 10) = 10. With mn above mx the result is mx, so LIMIT(10, 5, 0) gives 0.
            return MIN(MAX(@in, mn), mx);
        }

        public static ANY MUX<ANY>(long k, params ANY[] anys)
        {
            // k is a zero-based index into the values after it, so MUX(1, a, b, c) returns b. An
            // index outside the list throws IndexOutOfRangeException.
            return anys[k];
        }

        public static bool GT<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            // The lambda tests the sign of CompareTo against 0 for each adjacent pair, so GT(3, 2,
            // 1) is true and GT(3, 3, 1) is false.
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 > i2, anys);
        }

        public static bool GE<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 >= i2, anys);
        }

        public static bool EQ<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 == i2, anys);
        }

        public static bool LE<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 <= i2, anys);
        }

        public static bool LT<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 < i2, anys);
        }

        public static bool NE<ANY_ELEMENTARY>(params ANY_ELEMENTARY[] anys)
        {
            // Only neighbours are compared, so NE(1, 2, 1) is true even though the first and last
            // values match.
            return CompareNeighbours<ANY_ELEMENTARY>((i1, i2) => i1 != i2, anys);
        }

        /// <param name="func">Функция сравнения</param>
        /// <param name="anys">Элементы для сравнения</param>
        private static bool CompareNeighbours<ANY_ELEMENTARY>(Func<int, int, bool> func, params ANY_ELEMENTARY[] anys)
        {
            // Starts true so that zero or one argument yields true without any comparison. The
            // loop returns false at the first failed pair and otherwise returns the result of the
            // last pair.
            var res = true;

            for (int i = 0; i < anys.Length - 1; i++)
            {
                if (!res) return false;
                // An element whose type lacks IComparable<T> makes this cast throw
                // InvalidCastException.
                var comp = (IComparable<ANY_ELEMENTARY>)anys[i];
                res = func(comp.CompareTo(anys[i+1]), 0);
            }
            return res;
        }

        public static long LEN(string s)
        {
            return s.Length;
        }

        public static string LEFT(string @in, long l)
        {
            // Keeps the first l characters by removing the rest, so LEFT("HELLO", 2) gives "HE".
            // An l beyond the length makes the removal count negative, and Remove throws
            // ArgumentOutOfRangeException.
            return @in.Remove((int)l, @in.Length - (int)l);
        }

        public static string RIGHT(string @in, long l)
        {
            // RIGHT("HELLO", 3) gives "LLO".
            return @in.Substring(@in.Length - (int)l);
        }

        public static string MID(string @in, long l, long p)
        {
            // p is a one-based start and l the length, so MID("HELLO", 2, 2) gives "EL".
            return @in.Substring((int)p - 1, (int)l);
        }

        public static string CONCAT(params string[] strings)
        {
            // Without a seed, an empty call throws InvalidOperationException.
            return strings.Aggregate((res, next) => res + next);
        }

        public static string INSERT(string in1, string in2, long p)
        {
            // Inserts in2 after the first p characters, so INSERT("ABC", "X", 2) gives "ABXC".
            return in1.Insert((int)p, in2);
        }
        public static string DELETE(string @in, long l, long p)
        {
            // p is one-based, so DELETE("ABCDE", 2, 3) removes two characters from index 2 and
            // gives "ABE".
            return @in.Remove((int)p - 1, (int)l);
        }
        public static string REPLACE(string in1, string in2, long l, long p)
        {
            // Deletes l characters at one-based p, then inserts in2 at zero-based p - 1, where
            // they began: REPLACE("ABCDE", "XY", 2, 3) gives "ABE", then "ABXYE".
            return INSERT(DELETE(in1, l, p), in2, p - 1);
        }

        public static int FIND(string s1, string s2)
        {
            // Turns IndexOf's zero-based result into a one-based position, so a miss (-1) yields 0
            // and FIND("HELLO", "LL") gives 3. IndexOf(string) compares using the current culture.
            return s1.IndexOf(s2) + 1;
        }

        /// <summary>
        /// Date and time arithmetic maps straight onto the DateTime and TimeSpan operators. The
        /// SUB_ and SYB_ variants repeat the SUB overloads under type-specific names.
        /// </summary>
        public static DateTime ADD(DateTime in1, TimeSpan in2)
        {
            return in1 + in2;
        }

        public static TimeSpan SUB(TimeSpan in1, TimeSpan in2)
        {
            return in1 - in2;
        }

        public static TimeSpan SUB_TIME(TimeSpan in1, TimeSpan in2)
        {
            return in1 - in2;
        }

        public static TimeSpan SUB(DateTime in1, DateTime in2)
        {
            return in1 - in2;
        }

        public static TimeSpan SUB_DATE_DATE(DateTime in1, DateTime in2)
        {
            return in1 - in2;
        }

        public static DateTime SUB(DateTime in1, TimeSpan in2)
        {
            return in1 - in2;
        }

        public static DateTime SUB_TOD_TIME(DateTime in1, TimeSpan in2)
        {
            return in1 - in2;
        }

        public static TimeSpan SYB_TOD_TOD(DateTime in1, DateTime in2)
        {
            return in1 - in2;
        }

        public static DateTime SUB_DT_TIME(DateTime in1, TimeSpan in2)
        {
            return in1 - in2;
        }

        public static TimeSpan SYB_DT_DT(DateTime in1, DateTime in2)
        {
            return in1 - in2;
        }

        public static TimeSpan MUL(TimeSpan in1, double in2)
        {
            // Scales the tick count and truncates it to whole ticks: one second times 1.5 gives
            // 15,000,000 ticks, which is 1.5 seconds.
            return new TimeSpan((long)(in1.Ticks * in2));
        }

        public static TimeSpan MUL(TimeSpan in1, long in2)
        {
            return new TimeSpan(in1.Ticks * in2);
        }

        public static TimeSpan DIV(TimeSpan in1, double in2)
        {
            return new TimeSpan((long)(in1.Ticks / in2));
        }

        public static TimeSpan DIV(TimeSpan in1, long in2)
        {
            // Integer tick division truncates, and a zero divisor throws DivideByZeroException.
            return new TimeSpan(in1.Ticks / in2);
        }
        
        public static DateTime CONCAT_DATE_TOD(DateTime in1, TimeSpan in2)
        {
            // Any time of day in in1 is dropped by Date before in2 is added.
            return in1.Date + in2;
        }

        public static TimeSpan DT_TO_TOD(DateTime @in)
        {
            return @in.TimeOfDay;
        }

        public static DateTime DT_TO_DATE(DateTime @in)
        {
            return @in.Date;
        }

        public static bool BYTE_TO_BOOL(ulong word)
        {
            // Any nonzero value is true, not only 1.
            return word != 0;
        }

        public static byte BOOL_TO_BYTE(bool b)
        {
            return (byte)(b ? 1 : 0);
        }

        public static byte TO_BYTE(long l)
        {
            // In the default unchecked context the cast keeps the low bits, so TO_BYTE(300) gives
            // 44.
            return (byte)l;
        }

        public static ushort TO_WORD(long l)
        {
            return (ushort)l;
        }

        public static uint TO_DWORD(long l)
        {
            return (uint)l;
        }

        /// <summary>
        /// Casting a double drops the fraction toward zero, so TO_BYTE(3.9) gives 3.
        /// </summary>
        public static byte TO_BYTE(double l)
        {
            return (byte)l;
        }

        public static ushort TO_WORD(double l)
        {
            return (ushort)l;
        }

        public static uint TO_DWORD(double l)
        {
            return (uint)l;
        }

        public static ulong TO_LWORD(double l)
        {
            return (ulong)l;
        }

        public static byte TO_BYTE(ulong l)
        {
            return (byte)l;
        }

        public static ushort TO_WORD(ulong l)
        {
            return (ushort)l;
        }

        public static uint TO_DWORD(ulong l)
        {
            return (uint)l;
        }

        public static long TO_LINT(double l)
        {
            return (long)l;
        }

        public static sbyte TO_SINT(double l)
        {
            return (sbyte)l;
        }

        public static short TO_INT(double l)
        {
            return (short)l;
        }

        public static int TO_DINT(double l)
        {
            return (int)l;
        }

        public static Single TO_REAL(double l)
        {
            // Rounds to the nearest float, so precision beyond about seven significant digits is
            // lost.
            return (Single)l;
        }

        public static bool GetBit(ulong l, int n)
        {
            // n is a zero-based bit index. The shift count is masked to six bits, so n = 64
            // addresses bit 0.
            ulong operand = (ulong) 1 << n;
            return (l & operand) != 0;
        }

        public static ulong SetBit(ulong @in, int n, bool v)
        {
            ulong operand = (ulong) 1 << n;
            // SetBit(0x0F, 1, false) clears bit 1 and gives 0x0D; with v true the bit is ORed in
            // instead.
            return v ? (@in | operand) : (@in & ~operand);
        }

        public static bool GetBit(long l, int n)
        {
            ulong operand = (ulong)1 << n;
            // The mask is built as ulong and converted to long, giving the same zero-based bit
            // numbering as the unsigned overload.
            return (l & (long)operand) != 0;
        }

        public static long SetBit(long @in, int n, bool v)
        {
            ulong operand = (ulong)1 << n;
            return v ? (@in | (long)operand) : (@in & ~(long)operand);
        }

        public static TimeSpan TIME()
        {
            // Builds a span whose ticks equal the current local time's ticks, that is, the time
            // elapsed since DateTime.MinValue. Because it uses local time, it follows clock and
            // time-zone changes.
            return new TimeSpan(DateTime.Now.Ticks);
        }
    }
}
