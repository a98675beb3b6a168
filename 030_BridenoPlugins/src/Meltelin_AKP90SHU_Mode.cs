namespace Brideno.Plugins
{
    public enum Meltelin_AKP90SHU_Mode
    {
        S1
    }
}
