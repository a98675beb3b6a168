/*
 * Defines a plugin type derived from BasePlugin that overrides its hooks for incoming RegData,
 * calculated channels, starting registration, supplying a control object, and starting and
 * stopping a record. It also offers OpenClbSpec, which takes a file name, along with a public
 * ClbFile field and a static RecPath property. Its private state is typed as a counter, three
 * flags, a list of byte arrays, a string, a float array and an LPK76Control reference.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.CompilerServices;
using Brideno.Plugins.LPK76;

namespace Brideno.Plugins
{
    public class LPK76Plugin : BasePlugin
    {

        private int _dataCount;
        private bool _isStarted;
        private bool _isRecording;
        private List<byte[]> _priorityBytes;
        private string _recordFileName;
        private bool _clbLoaded;
        private float[] _clbSpectrum;
        public string ClbFile;
        private LPK76Control _control;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GetBytes(RegData a)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        /// <summary>
        /// This hook receives both the computed RegistredData and the raw RegData it was calculated
        /// from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatValues(int a, int b, int c, int d, int e)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateControl()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenClbSpec(string fileName)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
        }

        /// <summary>
        /// Being static, this property is read through the class itself, without any plugin
        /// instance.
        /// </summary>
        public static string RecPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LPK76Plugin()
        {
        }
    }
}
