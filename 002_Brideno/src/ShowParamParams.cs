/*
 * Gives typed access to the command block the old host passes to ShowParam, an int array whose
 * first four slots hold the device number, command code, record flag and depth.
 */
using System;


namespace Brideno
{
    [Serializable]
    public class ShowParamParams
    {
        /// <summary>
        /// Replaces the default buffer with a 4-int copy read from adr, so only indexes 0 to 3 are
        /// valid afterwards.
        /// </summary>
        public ShowParamParams(IntPtr adr)
        {
            Bytes = BasePlugin.OLD_GetIntArray(adr, 4);
        }
        public ShowParamParams() { }
        /// <summary>
        /// The parameterless constructor keeps this 2048-int buffer.
        /// </summary>
        public int[] Bytes = new int[2048];
        //DeviceNum
        public int PriborNum { get { return Bytes[0]; } set { Bytes[0] = value; } }
        //Type Coment
        public PluginComandType ComandType { get { return (PluginComandType)Bytes[1]; } set { Bytes[1] = (int)value; } }
        //recordFlag
        public int RecordFlag { get { return Bytes[2]; } set { Bytes[2] = value; } }
        public int Depth_CM { get { return Bytes[3]; } set { Bytes[3] = value; } }
    }
}
