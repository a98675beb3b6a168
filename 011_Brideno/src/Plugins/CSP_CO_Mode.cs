namespace Brideno.Plugins
{
    /// <summary>
    /// Each member is a distinct 16-bit code, not a sequence. New modes need their own explicit
    /// value.
    /// </summary>
    public enum CSP_CO_Mode : ushort
    {    // Выбор режима для работы прибора
        NoGen = 0xD02F,  // no generation
        Test = 0xD12E,  // test mode is switched on 
        No1 = 0xD42B,  // no.1 spectrum is being accumulated
        No2 = 0xD629,  // no.2 spectrum is being accumulated
        TestAn = 0xD22D,  // test mode & analog measurement is being carried out
        No1_izl = 0xDC23,  // 1 spectrum accum with izluch
        No2_izl = 0xDE21   // 2 spectrum accum with izluch
    }
}
