/*
 * Keeps report parameters stored as XML at one fixed path, loading them with a fallback to an
 * empty set and finding a parameter by template name regardless of case and surrounding spaces.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno.Registration.KIP
{
	public class ReportParams : XmlSerrializedObject
	{
		private List<ReportParam> _params;

		[GDisplayName("Список параметров")]
        public List<ReportParam> Params
		{
			get { return _params; }
			set { _params = value; }
		}

		public static ReportParams GetParams()
		{
			ReportParams result = null;

			// A missing file or any load error leaves result null, giving an empty instance bound
			// to the same path.
			if (File.Exists(RegPaths.ReportParamsFileName))
			{
				try
				{
					result = FromFile<ReportParams>(RegPaths.ReportParamsFileName);
				}
				catch
				{
					// ignored
				}
			}

			if (result == null)
			{
				result = new ReportParams();
				result.FileName = RegPaths.ReportParamsFileName;
			}

            return result;
        }

		/// <summary>
		/// Compares trimmed, lowercased names, so " Invoice " matches "invoice"; with no match it
		/// returns a new default ReportParam, not null.
		/// </summary>
		public ReportParam GetParam(string template)
		{
			foreach (var param in Params)
			{
				if (template.Trim().ToLower() == param.TemplateName.Trim().ToLower())
				{
					return param;
				}
			}

			return new ReportParam();
		}

		public ReportParams()
		{
			Params = new List<ReportParam>();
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
			return new ReportParams();
		}

		public override string EditorCaption => "Редактор параметров";
	}
}
