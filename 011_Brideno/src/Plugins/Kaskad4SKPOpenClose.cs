/*
 * Kaskad open/close variant with PermanentCmd set to true, close code 0x09 and open code 0x03.
 * Level-state and error checks defer to the base class.
 */
namespace Brideno.Plugins
{
    public class Kaskad4SKPOpenClose : KaskadOpenClose
    {
        protected override bool PermanentCmd { get { return true; } }

        public override int CloseCode { get { return 0x09; } }

        public override int OpenCode { get { return 0x03; } }

        public override KaskadLevState GetLevState(RegistredData data) => base.GetLevState(data);

        public override bool ISErr(RegistredData data) => base.ISErr(data);
    }
}
