/*
 * Process accepts registered data and a config but leaves both unchanged.
 */
namespace Brideno.Registration;
public class TauFloatProcessor
{
    public void Process(RegistredData data, PriborConfig cfg)
    {
    }
}
