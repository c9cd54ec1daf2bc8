using static MAIN_PROGRAMGlobal;
internal class __RunMain
{
    public static void Main()
    {
        // Runs forever on this instance, not on the static MAIN_PROGRAM in MAIN_PROGRAMGlobal.
        MAIN_PROGRAM mainProgram = new MAIN_PROGRAM();
        while (true)
            mainProgram.Выполнение();
    }
}
