using static MAIN_PROGRAMGlobal;
internal class __RunMain
{
    public static void Main()
    {
        // Runs forever on the global instance in MAIN_PROGRAMGlobal.
        while (true)
            MAIN_PROGRAMGlobal.MAIN_PROGRAM.Выполнение();
    }
}
