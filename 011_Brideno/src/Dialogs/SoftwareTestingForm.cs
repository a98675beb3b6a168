/*
 * Declares a Windows Forms dialog with two buttons, a file entry that pairs a path with a
 * last-write time, and an XML-serializable template that keeps a list of these entries. The
 * template derives from XmlSerrializedObject and overrides its filter, folder, caption and factory
 * members.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
	public class SoftwareTestingForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Button btnCreateSoftTestTemplate;
		private Button btnPrintSoftTestReport;
		public SoftwareTestingForm()
		{
		}
		private void btnPrintSoftTestReport_Click(object sender, EventArgs e)
		{
		}
		private void btnCreateSoftTestTemplate_Click(object sender, EventArgs e)
		{
		}
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when disposing is true; the finalizer path
			// skips them.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
		}
	}
	public class MyFileInfo
	{
		private string _file;
		private DateTime lwt;
		/// <summary>
		/// A public parameterless constructor lets XmlSerializer create entries when reading them
		/// back.
		/// </summary>
		public MyFileInfo()
		{
		}
		public MyFileInfo(string file)
		{
		}
		public string FullName
		{
			get { return _file; }
			set { _file = value; }
		}
		public DateTime LastWriteTime
		{
			get { return lwt; }
			set { lwt = value; }
		}
	}
	/// <summary>
	/// XmlInclude registers MyFileInfo with XmlSerializer so that list entries of that type can be
	/// written and read.
	/// </summary>
	[System.Xml.Serialization.XmlInclude(typeof(MyFileInfo))]
	public class SoftTestTemplate : XmlSerrializedObject
	{
		/// <summary>
		/// The list starts empty rather than null, so Files can be enumerated on a new template.
		/// </summary>
		List<MyFileInfo> files = new List<MyFileInfo>();
		public SoftTestTemplate(string folder)
		{
		}
		public SoftTestTemplate()
		{
		}
		public List<MyFileInfo> Files
		{
			get { return files; }
			set { files = value; }
		}
		public string GetReport()
		{
			return "";
		}
		public override string FileFilter
		{
			get { return ""; }
		}
		public override string DefaultDir
		{
			get { return ""; }
		}
		public override XmlSerrializedObject CreateNew()
		{
			return null;
		}
		public override string EditorCaption
		{
			get { return ""; }
		}
	}
}
