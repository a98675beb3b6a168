/*
 * A Windows Forms user control for the recorder, holding a picture box, two buttons, a frame-rate
 * spinner exposed as a public field, a device combo box, labels and a panel. Two flags track
 * awaiting a connection and awaiting a recording. Its Connected and Recording properties read as
 * true whatever is assigned, since their setters store nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class VideoRecorderControl : UserControl
    {
        /// <summary>
        /// Defaults to false, as does awaiting_recording, until code sets them.
        /// </summary>
        bool awaiting_connection;

        private bool awaiting_recording;

        private System.ComponentModel.IContainer components;

        private PictureBox pictureBox1;

        private Button button1;

        private Button button2;

        private Label label1;

        private Label label2;

        /// <summary>
        /// Public, so code outside the control reads the chosen frame rate straight from this
        /// spinner.
        /// </summary>
        public NumericUpDown FrameRate_numericUpDown;

        private Panel panel1;

        private ComboBox DeviceID;

        private Label label7;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoRecorderControl()
        {
        }

        public bool Connected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{return true;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void button2_Click(object a, EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void button1_Click(object a, EventArgs b)
        {
        }

        public bool Recording
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{return true;}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void button3_Click(object a, EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button4_Click(object a, EventArgs b)
        {
        }

        /// <summary>
        /// Overrides the UserControl disposal path, which receives true when called from Dispose()
        /// and false when called from a finalizer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }
    }
}
