/*
 * Declares the contracts shared with plugin assemblies: IPribor describes a device, IRegistr a
 * recorder that decides from identification bytes whether it matches, and ILinkDllHr a link that
 * sends strings and register commands.
 */
using System;

namespace seltenia.Classes.Inter
{
    public interface ILinkDllHr
    {
        bool ISendString(string p);
        byte ISG_reg(string cmd, UInt16 Count, ref String p);
    };

    public interface IPribor
    {
        Version Version { get;}
        Int32 Id_Pirbor { get;}
        void ConvertSrcToKB(string source, ref ushort[] kb);
        Byte PribType { get;}
        Int32 RegTimeQuant { get;}
        Int32 Data_length { get;}
        Int32 Param_count { get;}

    }

    public interface IRegistr
    {
       

        Version Version { get;}
        Int32 Id_Registr { get;}
        Int32 First_pribor { get;}
        Int32 Second_pribor { get;}
        /// <summary>
        /// Callers assign Source before reading Detected; GetAllSN does so with each recorder in
        /// turn and stops at the first match.
        /// </summary>
        byte[] Source { set;}
        void Task(byte temp);
        void ViewTask(byte temp);
        bool Detected { get;}
        void ConvertSrcToKB(string source, ref ushort[] kb);
        Int32 Param_count { get;}
        Int32 Data_length { get;}

        UInt16 Page_Size { get;}

    }

    
}
