using static MAIN_PROGRAMGlobal;

[System.Serializable]
public class MAIN_PROGRAM
{
    public bool Rst2 = false;
    public bool Rst3 = false;
    public bool Rst4 = false;
    public int Tip_nagrev = 0;
    public int Pst_1 = 0;
    public int Pst_2 = 0;
    public int Pst_3 = 0;
    public int Pst_4 = 0;
    public double PWM_E = 0;
    public double OgrP = 0;
    public double Мощность = 0;
    public bool Включен = false;
    public void Выполнение()
    {
        if (Tip_nagrev == 2 || Tip_nagrev == 4)
        {
            //  '2. Выбран "Внешний сигнал" либо "Внешний сигнал по времени"
            //
            //  '2.1. используется только внешний сигнал от "ПВМ-блока управления"
            //  '2.2. мощность определяется "Широтно-импульсной модуляцией" (ШИМ)
            //
            Мощность = PWM_E; // обрабатываем PWM-e
        }
        else
            // все остальные варианты
            //
            //' 3. Работа от регулятора мощности ("Ручной, т.е. всё остальное")
            //
            //'3.1. "Ручное/Инкрементное управление"
            {
                //' 4. Учет ограничения мощности
                if (((Tip_nagrev == 3 || Tip_nagrev == 5) && (OgrP > 0)))
                // '(Если ("Ручное + Ограничение мощности" / "Инкрементное + Ограничение мощности")
                {
                    // Scales PWM_E by Pst_1 percent, e.g. 80 * 50 / 100 = 40.
                    Мощность = PWM_E * Pst_1 / 100;
                    // Stages add only in order. Rst3 counts only with Rst2, Rst4 only with both,
                    // and dividing happens only when all three are set.
                    if (Rst2)
                    {
                        Мощность = Мощность + Pst_2;
                        if (Rst3)
                        {
                            Мощность = Мощность + Pst_3;
                            if (Rst4)
                            {
                                Мощность = Мощность + Pst_4;
                                if ((OgrP / 100) != 0)
                                {
                                    // This division is in double, so OgrP 50 gives divisor 0.5 and
                                    // doubles the power.
                                    Мощность = Мощность / (OgrP / 100);
                                }
                            }
                        }
                    }
                }
                if ((Tip_nagrev == 3 || Tip_nagrev == 5) && (OgrP == 0))
                {
                    Мощность = PWM_E * Pst_1 / 100; // 'в случае "Ограничение мощности" = "0% (отключено)"
                    if (Rst2)
                    {
                        Мощность = Мощность + Pst_2;
                        if (Rst3)
                        {
                            Мощность = Мощность + Pst_3;
                            if (Rst4)
                            {
                                Мощность = Мощность + Pst_4;
                                // The stage sum is normalised in double, so full PWM with every
                                // stage on gives 100. checked throws OverflowException on int
                                // overflow.
                                if (checked(Pst_1 + Pst_2 + Pst_3 + Pst_4) / 100.0 != 0)
                                {
                                    Мощность = Мощность / (
                                      checked(Pst_1 + Pst_2 + Pst_3 + Pst_4) / 100.0);
                                }
                            }
                        }
                    }
                }
            }

            // In modes other than 2 to 5, or with OgrP negative, Мощность is not assigned and
            // keeps its value from the previous call.
            Включен = (Мощность > 0);
    }
}
internal static class MAIN_PROGRAMGlobal
{
    public static MAIN_PROGRAM MAIN_PROGRAM = new MAIN_PROGRAM();
}
