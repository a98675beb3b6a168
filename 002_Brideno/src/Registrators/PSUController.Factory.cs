namespace Brideno.Registrators
{
    public abstract partial class PSUController
    {
        /// <summary>
        /// The controller for the recorder and the tool's power mode: through the Vulcan-6 board
        /// (AC 50 Hz) or its A485 line, or for Vulcan-3 the Kairos, Aktor or Gekat unit on A485.
        /// </summary>
        public static PSUController GetPSUControllter(Registrator reg, PriborConfig cfg)
        {
            int freq = cfg.PowerMode == ToolPowerMode.DC ? 0 : cfg.IsActorPower() ? cfg.GetActorFreq() : 50;
            if (reg is V6Registrator v6)
            {
                if (cfg.PowerMode == ToolPowerMode.AC_50HZ)
                    return new AcViaV6PSUController(v6, cfg.VulkanU, cfg.VulkanI);
                return new KairosViaV6PSUController(v6, freq);
            }
            if (reg is VulcanRegistrator v3)
            {
                if (Reg3Config.Instance.V3ExtPowerMode == V3ExtPowerMode.Kairos)
                    return new KairosPSUController(v3, freq);
                if (freq > 0)
                    return new ActorPSUController(v3, freq);
                return new GekatPSUController(v3);
            }
            return null;
        }

        /// <summary>
        /// The supply controller when the tool is powered by the actor supply (AC 200/300/400 Hz,
        /// or Kairos as 50 Hz); else null.
        /// </summary>
        public static PSUController GetPSUControllter_AC_200_300_400(Registrator reg, PriborConfig cfg)
            => cfg.IsActorPower() ? GetPSUControllter(reg, cfg) : null;

        /// <summary>
        /// The supply controller when the tool is powered by DC; else null.
        /// </summary>
        public static PSUController GetPSUControllter_DC(Registrator reg, PriborConfig cfg)
            => cfg.PowerMode == ToolPowerMode.DC ? GetPSUControllter(reg, cfg) : null;
    }
}
