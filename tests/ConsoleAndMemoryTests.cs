/*
 * Checks values that go through the console or a memory store: PRINT output, input variables that
 * prompt and parse a line of standard input, output variables that echo an assigned value, and
 * memory variables addressed by location strings. Every console read or write runs inside
 * WithConsole, so the scripted input lines and the captured output line up with the calls.
 */
using System;
using System.IO;
using System.Linq;
using SharpSupportLibrary;
using SharpSupportLibrary.StandartFunctionBlocks;
using Xunit;

public class ConsoleAndMemoryTests
{
    // Runs the action with the console swapped for the given input and returns what it wrote.
    static string WithConsole(string input, Action action)
    {
        // The old reader and writer are kept so the finally block can restore them even when the
        // action throws; Console is shared by the whole process, so leaving it redirected would
        // affect later tests.
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        var output = new StringWriter();
        try
        {
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            action();
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
        }
        return output.ToString();
    }

    [Fact]
    public void L6_Print()
    {
        var print = new PRINT { IN = "Привет" };
        Assert.Equal("Привет" + Environment.NewLine, WithConsole("", print.Выполнение));
    }

    [Fact]
    public void L13_LocatedVariables()
    {
        var input = new InputLocatedVar("%IX0.1");
        object first = null, second = null, third = null;
        // Three reads take the three lines in order: "true" parses as a bool and "12" as a short,
        // and "abc" parses as neither, so the test expects the previous value 12 again. Each read
        // prints one location prompt, which gives the three prompt lines.
        string prompts = WithConsole("true\n12\nabc\n", () =>
        {
            first = input.Value;
            second = input.Value;
            third = input.Value;
        });
        Assert.Equal(true, first);
        Assert.Equal((short)12, second);
        Assert.Equal((short)12, third);
        Assert.Equal(string.Concat(Enumerable.Repeat("location = %IX0.1" + Environment.NewLine, 3)), prompts);

        var output = new OutputLocatedVar("%QX0.1");
        Assert.Equal("value = 5" + Environment.NewLine, WithConsole("", () => output.Value = 5));

        // Plain and retain memory are expected to be separate stores: writing 3 to the retain
        // %MW10 leaves the plain %MW10 at 7, and a string written at %MW10 leaves the int there
        // alone. An address never written reads as 0 or false.
        new MemoryLocatedVar<int>("%MW10").Value = 7;
        Assert.Equal(7, new MemoryLocatedVar<int>("%MW10").Value);
        new RetainMemoryLocatedVar<int>("%MW10").Value = 3;
        Assert.Equal(7, new MemoryLocatedVar<int>("%MW10").Value);
        Assert.Equal(3, new RetainMemoryLocatedVar<int>("%MW10").Value);
        new MemoryLocatedVar<string>("%MW10").Value = "s";
        Assert.Equal(0, new MemoryLocatedVar<int>("%MW11").Value);
        Assert.False(new RetainMemoryLocatedVar<bool>("%MX11").Value);
        Assert.Equal(7, new MemoryLocatedVar<int>("%MW10").Value);
    }
}
