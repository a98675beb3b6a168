/*
 * Builds a tool assembly from an ordered list of sections (Selected) picked out of a pool of
 * candidates (Available), and stores it as XML through its base class. GetAsmImage draws the
 * selected sections as a PNG table with a scaled picture and callouts for each section.
 * CreatePlanshet merges the plots of the plot sections into one assembly plot and rewrites the
 * device config's channels and libraries. Both first call UpDatePlanshets, which reloads each plot
 * from a .plt file beside the assembly file, rebuilds Selected from Available by name and saves.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;


using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace Brideno.Registration
{
	using StringAlignment = System.Drawing.StringAlignment;
	
    /// <summary>
    /// The serializer needs these attributes to write and read the two entry subtypes held in the
    /// collections.
    /// </summary>
    [XmlInclude(typeof(AdapterAsmEntry))]
    [XmlInclude(typeof(PltAsmEntry))]
	public class Asm : XmlSerrializedObject
	{
		/// <summary>
		/// Both collections and ComonLibs start non-null, so the methods below can enumerate them
		/// on a fresh object.
		/// </summary>
		public Asm()
		{
			
			m_AsmPictureVariant = 1;
			m_AsmNameHeader = "";
			m_AsnImageYCoef = 3;
			Selected = new AsmEntriesCollection();
			Available = new AsmEntriesCollection();
			m_PriborName = "";
			m_MaxPlanshWidth = 40;
			ComonLibs = new string[] { };
		}
		
		
		/// <summary>
		/// GetAsmImage passes this value to Picture.GetFile to choose which image file to draw for
		/// each section.
		/// </summary>
		private int m_AsmPictureVariant;
		[Browsable(false)]
		public int AsmPictureVariant {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_AsmPictureVariant;
			}
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_AsmPictureVariant = value; }
		}
		
		private string m_AsmNameHeader;
		[GDisplayName("Заголовок сборки")]
		public string AsmNameHeader {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_AsmNameHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
                m_AsmNameHeader = value; }
		}
		
		private decimal m_AsnImageYCoef;
		
		/// <summary>
		/// The setter ignores any value outside the open range 0.5 to 100, so assigning 0.5 or 100
		/// leaves the old value in place.
		/// </summary>
		[GDisplayName("Коэффициент масштаба изображения сборки")]
		public decimal AsnImageYCoef {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_AsnImageYCoef;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { if (value > 0.5m && value < 100)
						m_AsnImageYCoef = value;}
		}
		
		private AsmEntriesCollection m_Selected;
		[Browsable(false)]
		public AsmEntriesCollection Selected {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_Selected;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_Selected = value; }
		}
		
		/// <summary>
		/// When true, each plot entry's Planshet.Channels are also used, both when GetExists
		/// matches channels and when CreatePlanshet adds them to the config.
		/// </summary>
		private bool m_AcumChannelsFromPlt;
		[GDisplayName("Собирать каналы из планшетов")]
        [TypeConverter(typeof(BooleanTypeConverter))]
		public bool AcumChannelsFromPlt {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_AcumChannelsFromPlt;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_AcumChannelsFromPlt = value; }
		}
		
		private AsmEntriesCollection m_Available;
		[GDisplayName("Доступные элементы")]
		public AsmEntriesCollection Available {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_Available;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_Available = value; }
		}
		
		private string m_PriborName;
		
		/// <summary>
		/// CreatePlanshet loads RegPaths.CfgPath + PriborName + ".PCFG". If that file does not
		/// exist, it skips the channel and library updates.
		/// </summary>
		[GDisplayName("Файл прибора")]
		[FileSearсh(Path=@"Cfg\", Ext=".pcfg")]
		public string PriborName {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_PriborName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_PriborName = value; }
		}
		
		/// <summary>
		/// Used only when the merged plot's MaxPosition exceeds this value; each track width is
		/// then capped at this value divided by the track count.
		/// </summary>
		private decimal m_MaxPlanshWidth;
		
		[GDisplayName("Максимальная ширина планшета")]
		public decimal MaxPlanshWidth {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_MaxPlanshWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_MaxPlanshWidth = value; }
		}
		
		/// <summary>
		/// The library list is gathered every time, but CreatePlanshet writes it to cfg.Libs only
		/// when this is true.
		/// </summary>
		private bool m_MakeLibs;
        [GDisplayName("Восстанавливать библиотеки")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MakeLibs {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_MakeLibs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_MakeLibs = value; }
		}
		
		private bool m_SortElements;
		[GDisplayName("Сортировать элементы")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool SortElements {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_SortElements;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_SortElements = value; }
		}
		
		/// <summary>
		/// CreatePlanshet starts its library list with these, then appends each plot entry's
		/// non-blank Lib in selection order.
		/// </summary>
		private string[] m_ComonLibs;
		[GDisplayName("Общие библиотеки")]
		public string[] ComonLibs {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return m_ComonLibs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { m_ComonLibs = value; }
		}
		
		public override string FileFilter {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return RegFilters.Assembly;
			}
		}

		public override string DefaultDir {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return RegPaths.PlanshPath;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override XmlSerrializedObject CreateNew()
		{
			return new Asm();
		}
		
		public override string EditorCaption {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return "";
			}
		}
		
		/// <summary>
		/// Names of 16 characters or fewer come back unchanged. For longer names, the split point
		/// is the space, '-' or '+' nearest the middle; the earliest wins on a tie. For
		/// "Centralizer module-AB" (21 chars), the space at 11 is 1 from the middle (10) and beats
		/// the '-' at 18. The newline goes after it: "Centralizer \nmodule-AB".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetWrapName(string name)
		{
			var m = 16;
			if (name.Length <= m)
				return name;
			// The split is rejected if it falls in the first or last fifth of the name. With no
			// separator, splitterIndex stays 0, which is always below d (at least 3 here), so the
			// name is split at its middle.
			var d = name.Length / 5;
			var splitterIndex = 0;
			var splits = new List<int>();
			var blanks = new List<char>(new char[] { ' ', '-', '+' });
			for (int i = 0; i < name.Length ; i++)
				if (blanks.Contains(name[i]))
					splits.Add(i);
			int current;
			int diff = int.MaxValue;
			foreach (var ind in splits){
				current = Math.Abs(name.Length / 2 - ind);
				if (current < diff) {
					splitterIndex = ind;
					diff = current;
				}
			}
			if (splitterIndex < d || splitterIndex > name.Length - d)
				splitterIndex = name.Length / 2;
			return name.Insert(splitterIndex + 1, "\n");
		}
		
		/// <summary>
		/// Returns PNG bytes. There are columns for name (0–1000 px), length, diameter and weight
		/// (400 px each), with pictures centred at x=3000 and callouts from x=3400. Each metre
		/// takes 1000/YCoef px. A 6 m assembly with YCoef 3 gives 2000 + 800 = 2800 px of height,
		/// and the width is fixed at 5000.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] GetAsmImage(decimal YCoef = 3)
		{
			const int fhs = 64;
			const int NameFontSize = 48;
			// This reloads the plots and, by default, saves the assembly file before drawing.
			UpDatePlanshets();
			const int nameWidth = 1000;
			const int width = 400;
			const int lengthX = nameWidth;
			const int diamX = lengthX + width;
			const int weightX = diamX + width;
			const int pictureX = weightX + 800;
			const int textX = pictureX + 400;
			const int headerHeight = 400;
			const int footerHeight = 400;
			const string fontName = "Arial";
			// The total length sets the image height and also serves as the reference for the
			// distances in brackets in the callouts.
			var ln = Selected.Sum(_ => _.Length);
			int height = (int)(ln * 1000 / YCoef) + headerHeight + footerHeight;
			int wt = 5000;
			string path = RegPaths.App + "\\img";
			var assemblyBMP = new Bitmap(wt, height);
			var fmat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
			var GridPen = new System.Drawing.Pen(Color.Black, 2);
			var gr = System.Drawing.Graphics.FromImage(assemblyBMP);
			using (gr) {
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.Clear(Color.White);
				var mFont = new Font(fontName, fhs, FontStyle.Bold);
				gr.DrawString("№ п/п", mFont, System.Drawing.Brushes.Black, nameWidth / 2, headerHeight / 2, fmat);
				gr.DrawString("Рассоединители, Длина, м", mFont, System.Drawing.Brushes.Black, lengthX + width / 2, headerHeight / 2, fmat);
				gr.DrawString("Рассоединители. Диаметр", mFont, System.Drawing.Brushes.Black, diamX + width / 2, headerHeight / 2, fmat);
				gr.DrawString("Рассоединители. Нагрузочный вес, г", mFont, System.Drawing.Brushes.Black, weightX + width / 2, headerHeight / 2, fmat);
				gr.DrawString("Схема сборки", mFont, System.Drawing.Brushes.Black, pictureX, headerHeight / 2, new StringFormat() { LineAlignment = StringAlignment.Center });
				gr.DrawString("ИТОГО:", mFont, System.Drawing.Brushes.Black, nameWidth / 2, height - footerHeight / 2, fmat);
				gr.DrawString(Selected.Sum(_ => _.Length).ToString("0.000"), mFont, System.Drawing.Brushes.Black, lengthX + width / 2, height - footerHeight / 2, fmat);
				gr.DrawString(Selected.Sum(_ => _.Weight).ToString(), mFont, System.Drawing.Brushes.Black, weightX + width / 2, height - footerHeight / 2, fmat);
				gr.DrawString(Selected.Select(_ => _.Diam).DefaultIfEmpty().Max().ToString(), mFont, System.Drawing.Brushes.Black, diamX + width / 2, height - footerHeight / 2, fmat);
				// lineIndex is the top pixel of the current row, starting under the header. passed
				// is the length in metres of the rows already drawn.
				var lineIndex = headerHeight;
				decimal passed = 0;
				foreach (var i in Selected)
				{
					// A row whose pixel height truncates to 0 is skipped before any drawing and
					// before passed grows. With YCoef 3, that is any length below 0.003 m.
					int width2 = (int)i.Diam;
					int height2 = (int)((i.Length / YCoef) * 1000);
					if (height2 == 0)
						continue;
					// Sections with no diameter get an 80 px wide placeholder.
					if (width2 == 0)
						width2 = 80;
					
					var path2 = Path.Combine(path, i.Picture.GetFile(AsmPictureVariant));
					Image picture = null;
					if (File.Exists(path2)) {
						picture = Image.FromFile(path2);
						// A found image is fitted to the row height, and its width is then
						// multiplied by YCoef. A 200×1000 image in a 500 px row gives scale 2 and
						// width 200*3/2 = 300.
						var scale = picture.Height / (decimal)height2;
						width2 = (int)(picture.Width * YCoef / scale);
					}
					else {
						// Without an image file, a light gray box with a blue border fills the
						// row's cell.
						picture = new Bitmap(width2, height2);
						using (var pgr = System.Drawing.Graphics.FromImage(picture)) {
							pgr.Clear(Color.LightGray);
							pgr.DrawRectangle(new Pen(Color.Blue, 4f), 2, 2, width2 - 4, height2 - 4);
						}
					}
					gr.DrawImage(picture, new Rectangle(pictureX - width2 / 2, lineIndex, width2, height2));
					var center = lineIndex + height2 / 2;
					gr.DrawString(GetWrapName(i.GetName()), mFont, System.Drawing.Brushes.Black, nameWidth / 2, center, fmat);
					gr.DrawString(i.Length.ToString("0.000"), mFont, System.Drawing.Brushes.Black, lengthX + width / 2, center, fmat);
					if (i.Diam != 0)
						gr.DrawString(i.Diam.ToString(), mFont, System.Drawing.Brushes.Black, diamX + width / 2, center, fmat);
					if (i.Weight != 0)
						gr.DrawString(i.Weight.ToString(), mFont, System.Drawing.Brushes.Black, weightX + width / 2, center, fmat);
					// Each method is either "label=curve" or just "curve". The curve is found by
					// name, ignoring case and surrounding spaces. Matches are keyed by their
					// RecordPoint within the section, and the SortedDictionary lays the callouts
					// out top to bottom.
					if (i is PltAsmEntry && i.Picture.Methods.Length != 0) {
						var dls = new SortedDictionary<decimal, string>();
						var plt = (i as PltAsmEntry).Planshet;
						foreach (var method in i.Picture.Methods) {
							var soosrCh = "";
							var curveName = "";
							var descrs = method.Split(new char[]{'='}, StringSplitOptions.RemoveEmptyEntries);
							if (descrs.Length > 1) {
								soosrCh = descrs[0].Trim();
								curveName = descrs[1].Trim();
							}
							else {
								curveName = method.Trim();
								soosrCh = curveName;
							}
							var crv = plt.Curves.FirstOrDefault(_ => _.Name.ToLower().Trim() == curveName.Trim().ToLower());
							if (crv == null)
								continue;
							// rpp is the absolute position along the assembly: the section-local
							// record point plus the lengths of earlier rows.
							var rpp = crv.RecordPoint + passed;
							var key = crv.RecordPoint;
							// The first curve at a point starts the text. Later labels at the same
							// point are joined with ", " while the last line is up to 30 chars, or
							// with a newline otherwise. Once the text has two newlines, further
							// labels are dropped.
							if (!dls.ContainsKey(key)) {
								dls.Add(key, "Рассоединители - " + rpp.ToString("0.000") + "м, " + soosrCh); 
							}
							else if (dls[key].Count(_ => _ == '\n') < 2) {
								if (dls[key].Length - dls[key].LastIndexOf('\n') <= 30)
									dls[key] = dls[key] + ", ";
								else
									dls[key] = dls[key] + "\n";
								dls[key] = dls[key] + soosrCh;
							}
						}
						if (dls.Count > 0) {
							// Callout text starts level with the first point, unless the first key
							// exceeds half the row's pixel height; then it starts a third of the
							// way down the row.
							var first = dls.Keys.Min();
							var textY = lineIndex + (int)(first * 1000 / YCoef);
							if (first > height2 / 2)
								textY = lineIndex + height2 / 3;
							foreach (var key in dls.Keys) {
								var pointY = lineIndex + (int)(key * 1000 / YCoef);
								// The bracketed value is the distance from the point to the end of
								// the whole assembly. With ln 6, passed 2 and key 0.5, it reads
								// "(3.500)".
								var text = dls[key] + " (" + (ln - (key + passed)).ToString("0.000") + ")";
								var tFont = new Font(fontName, NameFontSize, FontStyle.Bold);
								gr.DrawString(text, tFont, System.Drawing.Brushes.Black, textX, textY, new StringFormat() { LineAlignment = StringAlignment.Center });
								gr.DrawLine(new Pen(Color.Black, 2f), pictureX, pointY, textX, textY);
								tFont.Dispose();
								// Each callout pushes the next one down by 100 px per line, so
								// stacked labels do not overlap. Their leader lines still start at
								// each true point.
								textY += 100 + 100 * text.Count(_ => _ == '\n');
							}
						}
					}
					// This draws the row's top border across the table and picture columns only;
					// the callout area stays open.
					gr.DrawLine(GridPen, 0, lineIndex, pictureX, lineIndex);

					lineIndex += height2;
					passed += i.Length;

				}
				// A thick line closes the last row. The vertical column lines then run the full
				// image height, header and footer included.
				gr.DrawLine(new Pen(Color.Black, 6f), 0, lineIndex, weightX + width, lineIndex);
				gr.DrawLine(GridPen, nameWidth, 0, nameWidth, height);
				gr.DrawLine(GridPen, lengthX, 0, lengthX, height);
				gr.DrawLine(GridPen, diamX, 0, diamX, height);
				gr.DrawLine(GridPen, weightX, 0, weightX, height);
				gr.DrawLine(GridPen, weightX + width, 0, weightX + width, height);
				mFont.Dispose();
			}
			// The bitmap is encoded to PNG in memory, and the returned array is a copy of the
			// stream's contents.
			var mst = new MemoryStream();
			assemblyBMP.Save(mst, ImageFormat.Png);
			assemblyBMP.Dispose();
			GridPen.Dispose();
			fmat.Dispose();
			return mst.ToArray();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpDatePlanshets(bool save = true)
		{
			var ass = new AsmEntriesCollection();
			// The rebuild below takes entries from Available, so Available's reloaded plots are
			// the ones that end up in Selected.
			foreach(var avl in Available)
				UpdatePlanshet(avl);
			foreach(var sel in Selected)
				UpdatePlanshet(sel);

			// Selected is rebuilt from Available by name. This keeps Selected in its own order,
			// drops names that are no longer available, and adds an entry more than once if
			// several available entries share a name. The file is then saved unless save is false.
			foreach(var ss in Selected)
				foreach(var avl in Available)
					if (ss.GetName() ==  avl.GetName())
						ass.Add(avl);
			Selected = ass;
			if (save)
				Save();
		}
		
		/// <summary>
		/// Only plot entries are touched. The file looked for is "&lt;current planshet
		/// name&gt;.plt" in the assembly file's folder; if it is absent, the entry keeps the plot
		/// it has.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdatePlanshet(AsmEntry entry)
		{
			if (!(entry is PltAsmEntry))
				return;
			var pentry = entry as PltAsmEntry;
			var curPlt = pentry.Planshet;
			var path2 = Path.GetDirectoryName(FileName) + @"\" + curPlt.Name + ".plt";
			if (!File.Exists(path2))
				return;
			var plt = Planshet.FromFile(path2);
			pentry.Planshet = plt;
		}

		/// <summary>
		/// Used as a RemoveAll predicate. It returns true when a config channel's name matches,
		/// ignoring case, a channel of any plot entry in Available, whether selected or not.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		bool GetExists(ChanelInfo info)
		{
			foreach (var avl in Available)				
				if (avl is PltAsmEntry)
					foreach (var ss in (avl as PltAsmEntry).Channels)
						if (ss.ChanelName.ToLower() == info.ChanelName.ToLower())
							return true;
			if (AcumChannelsFromPlt)
				foreach (var avl in Available)				
				if (avl is PltAsmEntry)
					foreach (var ss in (avl as PltAsmEntry).Planshet.Channels)
						if (ss.ChanelName.ToLower() == info.ChanelName.ToLower())
							return true;
			return false;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		/// <summary>
		/// Names each selected section whose set PositionIndex (0-based) is not its place in
		/// Selected; empty when all fit.
		/// </summary>
		public string CheckPositions()
		{
			// Each mismatch adds a line. An entry set to 2 but found at index 0 yields "<name>:
			// положение 0, а задано 2".
			var err = "";
			for (int i = 0; i < Selected.Count; i++)
				if (Selected[i] is PltAsmEntry pe && pe.PositionIndex >= 0 && pe.PositionIndex != i)
					err += string.Format("{0}: положение {1}, а задано {2}\r\n", pe.GetName(), i, pe.PositionIndex);
			return err;
		}

		/// <summary>
		/// Without an old plot, nothing is carried over from a previous build.
		/// </summary>
		public Planshet CreatePlanshet()
		{
			return CreatePlanshet(null);
		}
		/// <summary>
		/// This reloads and saves first, and returns null if saving fails. It then walks Selected
		/// in order, appending each plot's curves shifted by the length of everything above it. It
		/// also updates the device config and copies settings from oldPlanshet when one is given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Planshet CreatePlanshet(Planshet oldPlanshet)
		{
			UpDatePlanshets();
			
			if (!Save())
				return null;
			
			var ass = new Planshet();
			ass.PriborName = this.PriborName;
			ass.IsAssembly = true; 
			ass.AssemblyFile = Path.GetFileNameWithoutExtension(this.FileName);
			ass.AsmItemsNamesPrefix = this.AsmNameHeader;
			
			// roadShift counts the tracks already taken by earlier plots that asked for a new
			// track. position is the summed length of earlier entries. l says whether the current
			// plot adds its own tracks.
			var roadShift = 0;
			decimal position = 0;
			var l = true;
			
			PriborConfig cfg = null;
			var pth = RegPaths.CfgPath + PriborName + ".PCFG";
			if (File.Exists(pth))
				cfg = PriborConfig.FromFile(pth);
			// Channels owned by any available plot entry are removed here, so that only the
			// selected entries' channels are added back, in selection order.
			if (cfg != null)
				cfg.Chanels.RemoveAll(GetExists);
			
			var libs = new List<string>();
			libs.AddRange((ComonLibs.CloneXml()) as string[]);
			
			for (int i = 0; i < Selected.Count; i++)
			{
				var entry = Selected[i];
				
				if (entry is PltAsmEntry) {
					var pe = entry as PltAsmEntry;
					// Each plot entry overwrites this, so the last one wins unless oldPlanshet
					// replaces it below.
					ass.LasWritingParams = pe.Planshet.LasWritingParams;
					if (cfg != null) {
						cfg.Chanels.AddRange(pe.Channels);
						if (AcumChannelsFromPlt)
							cfg.Chanels.AddRange(pe.Planshet.Channels);
					}
					var pltt = pe.Planshet;
					
					var roadNumber = 0;
					// These are the 1-based numbers of tracks that hold at least one curve. A plot
					// with 3 tracks and curves on 1 and 3 gives [1, 3].
					var usedRoads = Enumerable.Range(1, pltt.Roads.Count).Where(n => pltt.Curves.Any(c => c.Road == n)).ToList();
					// New tracks are added only when the previous plot entry asked for a new
					// track, or for the first entry. Only tracks that hold curves are copied,
					// and curve road numbers are renumbered over those copied tracks.
					if (l)
						foreach (var rd in pltt.Roads)
						{
							roadNumber++;
							if (pltt.Curves.Count(_ => _.Road == roadNumber) > 0)
								ass.Roads.Add(new Road() { RoadWidth = rd.RoadWidth });
						}
					
					foreach (var crv in pltt.Curves)
					{
						// The log scale is read from the source track before the curve's road
						// number is changed.
						var logarithmic = crv.Road > 0 && crv.Road <= pltt.Roads.Count && pltt.GetRoad(crv.Road).ScaleType == ScaleType.Logarithmic;
						if (crv.Road > 0)
							crv.Road = roadShift + usedRoads.Count(n => n <= crv.Road);
						if (logarithmic && crv.Road > 0 && crv.Road <= ass.Roads.Count)
							ass.GetRoad(crv.Road).ScaleType = ScaleType.Logarithmic;
						// Record points become assembly-wide. A section starting at 4.5 m with a
						// point at 0.3 m ends at 4.8.
						crv.RecordPointOffset = position;
						crv.RecordPoint += position;
						ass.Curves.Add(crv);
					}
					
					// If this plot does not ask for a new track, roadShift stays put and l turns
					// false. The next plot then adds no tracks, and its curves land on the same
					// track numbers.
					if (pe.SetOnNewTrack)
						roadShift += usedRoads.Count;
					l = pe.SetOnNewTrack;
					
					if (pe.Lib != null)
					if (pe.Lib.Trim().Length >0)
						libs.Add(pe.Lib);
				}
				
				// Every entry, plot or not, moves later sections down by its length.
				position += entry.Length;
			}
			
			// The config is saved whenever it was loaded, with the channel changes even if
			// MakeLibs is false.
			if (cfg != null) {
				if (MakeLibs)
					cfg.Libs = libs.ToArray();
				cfg.Save();
			}
			
			ass.Roads.OrderRoads();
			if (ass.MaxPosition > MaxPlanshWidth) {
				// The integer cast truncates. MaxPlanshWidth 40 over 6 tracks caps widths at 6,
				// and only wider tracks are reduced.
				var maxWidth = (int)(MaxPlanshWidth / ass.Roads.Count);
				foreach (var rd0 in ass.Roads)
				{
					if (rd0.RoadWidth > maxWidth) {
						rd0.RoadWidth = maxWidth;
					}
				}
				ass.Roads.OrderRoads();
			}
			
			// Number, file name and LAS settings come from the old plot. Acoustic windows are
			// copied by matching name. AcWinsParams is then taken from the first selected plot
			// that has acoustics, if any.
			if (oldPlanshet != null) {
				ass.PriborNumber = oldPlanshet.PriborNumber;
				ass.FileName = oldPlanshet.FileName;
				ass.LasWritingParams = oldPlanshet.LasWritingParams;
				
				foreach (var acs_old in oldPlanshet.Acoustics) {
					var acs_ass = ass.Acoustics.FirstOrDefault(_ => _.Name == acs_old.Name);
					if (acs_ass == null)
						continue;
					acs_ass.WindowStart = acs_old.WindowStart;
					acs_ass.WindowEnd = acs_old.WindowEnd;
				}
				
				ass.AcWinsParams = oldPlanshet.AcWinsParams;
				var acPlt = Selected.Where(_ => _ is PltAsmEntry).Select(_ => (_ as PltAsmEntry).Planshet).FirstOrDefault(_ => _.Acoustics.Count > 0);
				if (acPlt != null)
					ass.AcWinsParams = acPlt.AcWinsParams;
			}
			
			ass.XmlLoadComplited();
			ass.UpdateDeviceLengthes();
			return ass;
			
		}
		
	}
}
