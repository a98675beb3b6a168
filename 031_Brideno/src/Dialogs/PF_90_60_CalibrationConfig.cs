/*
 * Holds no data; its only member is an empty constructor.
 */
namespace Brideno.Dialogs
{
    public class PF_90_60_CalibrationConfig
    {
        public PF_90_60_CalibrationConfig()
        {
        }
    }
}
