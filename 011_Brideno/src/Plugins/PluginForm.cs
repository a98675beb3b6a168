using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Brideno.Plugins
{
	public class PluginForm : Form
	{
		private EventHandler<SpecPrmSetEventArgs> paramSet;
		private bool realClose;
		private IContainer components;
		public PluginForm()
		{
			this.InitializeComponent();
			this.realClose = true;
			this.FormClosing += new FormClosingEventHandler(this.PluginForm_FormClosing);
		}

		/// <summary>
		/// Takes an object so it can be passed to Invoke-style calls; the argument must be
		/// SpecPrmSetEventArgs or the cast throws.
		/// </summary>
		public virtual void SetParamInvoked(object param)
		{
			this.SetParam((SpecPrmSetEventArgs) param);
		}

		/// <summary>
		/// Closing is always cancelled; the form is only hidden, and the host is told
		/// asynchronously to close it when RealClose is set.
		/// </summary>
		private void PluginForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.RealClose)
			{
				this.Cursor = Cursors.WaitCursor;
				base.Opacity = 0;
				if (this.paramSet != null)
				{
					// BeginInvoke on a multicast delegate with more than one subscriber throws;
					// this expects a single handler.
					this.paramSet.BeginInvoke(this, new SpecPrmSetEventArgs(SpecParamType.Close), null, null);
				}
			}
			e.Cancel = true;
		}

		public event EventHandler<SpecPrmSetEventArgs> ParamSet
		{
			add
			{
				this.paramSet = (EventHandler<SpecPrmSetEventArgs>) Delegate.Combine(this.paramSet, value);
			}
			remove
			{
				this.paramSet = (EventHandler<SpecPrmSetEventArgs>) Delegate.Remove(this.paramSet, value);
			}
		}

		public void SetParam(SpecPrmSetEventArgs e)
		{
			if (this.paramSet != null)
			{
				this.paramSet(this, e);
			}
		}

		public bool RealClose
		{
			get
			{
				return this.realClose;
			}
			set
			{
				this.realClose = value;
			}
		}

		public virtual void SetCaption(string text)
		{
			base.Text = text;
		}

		/// <summary>
		/// Not subscribed to any event here, so it never runs.
		/// </summary>
		private void PluginForm_Closing(object sender, CancelEventArgs e)
		{
			if (base.DesignMode)
			{
				e.Cancel = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(8F, 16F);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
