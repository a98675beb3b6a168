/*
 * Implements a registration plugin that watches incoming registrator packets and applies option
 * changes carried by service packets of type SVK_SetOptions. Each RegData is wrapped in a
 * PosPacket, whose type and service type come from its words laid out as a KP-310 packet.
 * StartRegistring raises the _NeedSync flag through ResetCompression. The plugin creates its own
 * side-panel control on request and keeps the latest one in _Ctrl. Assigning VideoConfig also
 * writes it to VideoPluginConfig.xml, and a write failure is only reported to the user.
 */
using System;
using System.Runtime.InteropServices;
using Brideno.Registration;
using System.Drawing;
using Brideno.Common;
using AnomalFounder;
using AnomalFounder.Avi;
using QRBarCode;
using System.Drawing.Imaging;
using System.IO;

namespace Brideno.Plugins
{
    /// <summary>
    /// Hooks into the host through BasePlugin overrides; the host decides when each override is
    /// called.
    /// </summary>
    public class POS_SVK : BasePlugin
    {
        /// <summary>
        /// All three mvp5decod.dll imports use the C calling convention, so the caller cleans the
        /// stack; a mismatched convention would unbalance the stack on every call.
        /// </summary>
        [DllImport( "mvp5decod.dll", CallingConvention = CallingConvention.Cdecl )]
        private static extern int init_decompress_mvp5(int p0, int p1, byte p2, int p3);

        /// <summary>
        /// Takes raw byte pointers, so callers must pin both buffers, for example with fixed, and
        /// keep them alive for the whole call.
        /// </summary>
        [DllImport( "mvp5decod.dll", CallingConvention = CallingConvention.Cdecl )]
        private unsafe static extern int decompress_mvp5(byte* p0, int p1, byte* p2);

        [DllImport( "mvp5decod.dll", CallingConvention = CallingConvention.Cdecl )]
        private static extern void close_decompress_mvp5();

        // здесь находится текущий файл видеопотока,
        // если сейчас идет запись, или null - если видео на паузе
        AviWriter _VideoFile = null;
        // Размер текущего кадра видео
        Size _FrameSize;
        // Конфигурация компрессора видеофайла
        VideoPluginConfig _VideoConfig;

        MemoryStream _FrameStream;

        /// <summary>
        /// Set only by GetSidePanelControl; each call replaces it with the newest control.
        /// </summary>
        PosSVKControl _Ctrl;

        // Признак, что действует запрет на доступ к _VideoFile
        // поскольку к ней обращается поток UI
        bool _Lock = false;

        int _FrameCount;

        // признак включения выделения жабочек отметок
        bool _DetailedMode = false;

        string _VideoFileName;

        // Номер проверяемого столбца точки QR кода
        int _QRTestIndex;
        // код правого столбца QR кода
        double _QRAutoCalibrationRValue;

        /// <summary>
        /// Plain accessor with no checks, so any size, including an empty one, is accepted as is.
        /// </summary>
        public Size FrameSize
        {
            get { return _FrameSize; }
            set { _FrameSize = value; }
        }

        public string ConfigFile
        {
            get { return "VideoPluginConfig.xml"; }
        }
        private VideoPluginConfig VideoConfig
        {
            get { return _VideoConfig; }
            // The field is assigned before the save, so a failed write still leaves the new config
            // in use; the exception is shown through Planshet.ShowMessage and not rethrown.
            set 
            { 
                _VideoConfig = value;
                try
                {
                    _VideoConfig.SaveToFile(ConfigFile);
                }
                catch (Exception e)
                {
                    Brideno.Registration.Planshet.ShowMessage("Ошибка записи видеоплагина " + e.Message);
                }
            }
        }

        /// <summary>
        /// NoInlining keeps the method out of JIT inlining, so it always runs as its own stack
        /// frame; the same attribute repeats on the overrides below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
              System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public POS_SVK()
        { 
        }

        // Сынхронизирующий кадр для видеофайла на предыдущем кадре
        bool _NeedSync = false;

        /// <summary>
        /// Only raises _NeedSync; it can be called at any time, and StartRegistring calls it so
        /// that every start of registration sets the flag again.
        /// </summary>
        public void ResetCompression()
        {
            _NeedSync = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            ResetCompression();
        }

        private void PolosViraboti(ushort[] data)
        {
        }

        private void ProcessFrame(Bitmap bmp)
        {
        }

        private void DrawQRCode()
        {
        }

        private void SetOptions(PosPacket pk)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // raw.Data must be a ushort array; PosPacket keeps the same array reference, and each
            // read of PkType or SrvPacketType repacks words 0 to 15 high byte first into a new
            // KP310VideoPacket.
            PosPacket pk = new PosPacket(raw.Data);
            // Nested checks mean only service packets with the SVK_SetOptions code reach
            // SetOptions; every other packet is ignored here.
            if (pk.PkType == PacketType.Service)
                if (pk.SrvPacketType == ServicePacketType.SVK_SetOptions)
                    SetOptions(pk);
        }

        private int[,] RevealQRShape(byte[] RQarrOut, int rx, int ry)
        {
            return new int[3, 3];
        }

        public override object GetSidePanelControl()
        {
            // Each call creates a new control bound to this plugin, so calling twice leaves _Ctrl
            // pointing at the second one.
            _Ctrl = new PosSVKControl(this);
            // Fill docking makes the control take up the whole panel the host places it in.
            _Ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            return _Ctrl;
        }
    }
}
