/*
 * Describes an XML-serialized assembly, with two entry types (PltAsmEntry, AdapterAsmEntry)
 * registered for serialization. It keeps two entry collections: Available holds antenna centers,
 * and Selected holds PltAsmEntry placements. BuildSelected fills Selected by stepping each center
 * around its arc and keeping placements that still carry curves. It then drops entries that share
 * a center. CreatePlanshet turns Selected into a PlanshArray of Planshet items and fills their
 * magnetic groups with channels copied from matching selected magnetics. The settings are plain
 * properties shown in a property grid.
 */
namespace Brideno.Registration
{
	using GarteDex;
	using GarteDex.Filters;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	[XmlInclude(typeof(PltAsmEntry)), XmlInclude(typeof(AdapterAsmEntry))]
	public class Asm : XmlSerrializedObject
	{
		private int currentIndex;
		private PerfCounter perfCounter;
		private string asmNameHeader;
		private AsmEntriesCollection selected;
		private bool inverseCurves;
		private AsmEntriesCollection available;
		private string priborName;
		private decimal maxPlanshWidth;
		private bool makeLibs;
		private string[] comonLibs;

		/// <summary>
		/// Switches DrawMode between ShowAll and ShowOuterOnly, with any other mode going to
		/// ShowAll. It then opens the connector editor modally on this assembly.
		/// </summary>
		public void ShowImageWindow()
		{
			if (PltViewInfo.DrawMode == DrawMode.ShowAll)
			{
				PltViewInfo.DrawMode = DrawMode.ShowOuterOnly;
			}
			else if (PltViewInfo.DrawMode == DrawMode.ShowOuterOnly)
			{
				PltViewInfo.DrawMode = DrawMode.ShowAll;
			}
			else
			{
				PltViewInfo.DrawMode = DrawMode.ShowAll;
			}
			new AsmConnectorEditor { CurrentAsm = this }.ShowDialog();
		}

		public int AsmPictureVariant { get; set; }

		/// <summary>
		/// Renders Available and Selected into a 512 by 512 picture (0x200), with the layout chosen
		/// by AsmPictureVariant.
		/// </summary>
		public Image GetAsmImage() =>
			new mzDrawImage().DrawImage(this, this.available, this.Selected, 0x200L, 0x200L, this.AsmPictureVariant).Yi9uDKJ2iJw0Y();

		private void BuildSelected()
		{
			double angle;
			double previousWorkingSet;
			double stepCount;
			// With nothing available, the error is reported and Selected is reset to an empty
			// collection, so later readers never see stale placements.
			if (this.available.Count == 0)
			{
				new ErrorsForm().U8A8kgxMekY(new ObjectParamsException("Ни одного доступного объекта", this));
				this.Selected = new AsmEntriesCollection();
				return;
			}
			double baseAngle = 57.0;
			double minDistance = double.MaxValue;
			double maxDistance = double.MinValue;
			// Collects the smallest L1/π and the largest L2/π over all centers. It snaps any
			// BlindAngle more than 0.99 away from 57 to exactly 57. An out-of-range receiver
			// radius is only reported, and the loop goes on with that entry.
			foreach (AsmEntry entry in this.available)
			{
				minDistance = Math.Min(minDistance, ((double)entry.L1) / 3.1415926535897931);
				maxDistance = Math.Max(maxDistance, ((double)entry.L2) / 3.1415926535897931);
				if (Math.Abs((double)entry.BlindAngle - baseAngle) > 0.99)
				{
					entry.BlindAngle = Convert.ToDecimal(baseAngle);
				}
				if ((entry.Radius < 50M) || (entry.Radius > 1000M))
				{
					ErrorsForm errorsForm = new ErrorsForm();
					object[] messageParts = new object[] { "Радиус приемной антенны ", entry.Radius, " выходит за допустимые пределы [50; 1000]" };
					ObjectParamsException exception = new ObjectParamsException(string.Concat(messageParts), entry);
					errorsForm.U8A8kgxMekY(exception);
				}
			}
			GC.GetTotalMemory(false);
			this.inverseCurves = false;
			long workingSet = Environment.WorkingSet;
			int pass = 0;
			do
			{
				int addedCount = 0;
				foreach (AsmEntry center in this.available)
				{
					// With MakeLibs off, the limiting curves come from the Selected entries whose
					// m87knmo7QrN is this center. With MakeLibs on, they come from Available
					// instead.
					List<Curve> curves = !this.makeLibs ? (from s in this.selected
						where s.m87knmo7QrN == center
						select s.Rkukn3rg0Nc).ToList<Curve>() : this.available.Nkkkn7Fp8hZ(center);
					if (curves.Count > 0)
					{
						// Gives 57 minus BlindAngle·π/360. For example, BlindAngle 57 yields about
						// 56.50.
						double blindOffset = ((-((double)center.BlindAngle) * 3.1415926535897931) / 360.0) + baseAngle;
						List<double> limits = new List<double>();
						foreach (Curve curve in curves)
						{
							// Each curve is forced onto the center's transmitter radius. It
							// contributes its Cwwkk5YbSI list when that list is present, otherwise
							// its single FSZkkPrjFf value.
							Curve source = !this.inverseCurves ? curve : Curve.Nkk46lTmnWT(curve.Lkox0ZU2tZm);
							if (source.Lkox0ZU2tZm != center.RadiusTransmitter)
							{
								source.Lkox0ZU2tZm = center.RadiusTransmitter;
							}
							if (source.Cwwkk5YbSI == null)
							{
								limits.Add(source.FSZkkPrjFf);
							}
							else
							{
								limits.AddRange(source.Cwwkk5YbSI);
							}
						}
						double sector = Math.Abs((double)(center.L1 - center.L2));
						double angleStep = 360.0 / ((double)center.AngleCount);
						double halfRadius = (double)(center.Radius / 2M);
						double startAngle = (((double)center.L1) * 180.0) / 3.1415926535897931;
						double endAngle = (((double)center.L2) * 180.0) / 3.1415926535897931;
						// The step count is the arc divided by angleStep, where an arc of exactly
						// π means a full 360°. For example, L1 0, L2 π/2 and AngleCount 36 give a
						// step of 10 and round(9) = 9, so the loop visits 10 positions. The count
						// is cut by one if it would pass 360 and never drops below 1.
						double fullCount = (sector != 3.1415926535897931) ? Math.Round((sector * 180.0) / (3.1415926535897931 * angleStep)) : Math.Round(360.0 / angleStep);
						stepCount = fullCount;
						if ((fullCount * angleStep) > 360.0)
						{
							stepCount = fullCount - 1.0;
						}
						if (stepCount <= 0.0)
						{
							stepCount = 1.0;
						}
						// Uses the larger of the two chord radii. For example, Radius 200 with
						// distances 30 and 60 gives max(√9100, √6400) ≈ 95.39.
						double radius = Math.Sqrt((halfRadius * halfRadius) - (maxDistance * maxDistance));
						radius = Math.Max(Math.Sqrt((halfRadius * halfRadius) - (minDistance * minDistance)), radius);
						for (int i = 0; i <= stepCount; i++)
						{
							// The position is i·angleStep plus (540 − start) + (540 − end), folded
							// down by 360. For example, start 0 and end 90 give 990, which folds
							// to 270 for i = 0.
							double position = (i * angleStep) * 180.0;
							position /= 180.0;
							position += ((180.0 - startAngle) + 360.0) + ((180.0 - endAngle) + 360.0);
							while (position > 360.0)
							{
								position -= 360.0;
							}
							angle = position;
							PltAsmEntry pltEntry = new PltAsmEntry(this, center);
							pltEntry.AntenaCenter = center;
							pltEntry.SetPlanshet(angle, radius, blindOffset);
							pltEntry.MakeFullPlanshetCurves();
							pltEntry.DelCurvesIntersections(limits);
							// A placement is kept only if it still has curves after trimming by
							// the limits and resolving doubles against what is already selected.
							pltEntry.SolveDoubles(this.Selected);
							if (pltEntry.Curves.Count > 0)
							{
								this.Selected.Add(pltEntry);
								addedCount++;
							}
							previousWorkingSet = workingSet;
							workingSet = Environment.WorkingSet;
							// Placement for this center stops after more than 5000 additions.
							if (addedCount > 0x1388)
							{
								break;
							}
						}
					}
				}
				// Without MakeLibs this ends after a single pass. With MakeLibs, the first pass
				// uses the curves as they are and a second pass uses inverted curves. After that,
				// pass reaches 1 and the loop exits.
				if ((pass == 0) && !this.MakeLibs)
				{
					this.inverseCurves = false;
					break;
				}
				if (!this.MakeLibs)
				{
					pass = 1;
				}
				this.inverseCurves = !this.inverseCurves;
				if (!this.inverseCurves)
				{
					pass++;
				}
			}
			while (pass != 1);
			// Loops over a snapshot so removal is allowed during iteration. The Contains check
			// skips entries that an earlier call already removed.
			foreach (AsmEntry entry in this.Selected.ToList())
			{
				if (this.Selected.Contains(entry))
				{
					this.RemoveDuplicate(entry);
				}
			}
		}

		/// <summary>
		/// Removes at most one other entry per call: the first one with the same m87knmo7QrN as
		/// target. Target itself is never removed.
		/// </summary>
		private void RemoveDuplicate(AsmEntry target)
		{
			AsmEntry entry = this.Selected.FirstOrDefault<AsmEntry>(delegate (AsmEntry asm)
			{
				if (target != asm)
				{
					return asm.m87knmo7QrN == target.m87knmo7QrN;
				}
				return false;
			});
			if (entry != null)
			{
				this.Selected.Remove(entry);
			}
		}

		/// <summary>
		/// Uses a case-insensitive substring test against U4akn5nn4s4. A Magnetic whose AcuHeader
		/// lacks the key fails. An Acoustic is judged by FRVknevCkAx. Any other channel passes.
		/// </summary>
		private bool MatchesHeader(ChanelInfo channel)
		{
			var key = this.U4akn5nn4s4.ToLower();

			if ((channel is Magnetic) && !((Magnetic)channel).AcuHeader.ToLower().Contains(key))
			{
				return false;
			}
			else
			{
				if (!(channel is Acoustic))
				{
					return true;
				}
				return ((Acoustic)channel).FRVknevCkAx.ToLower().Contains(key);
			}
		}

		public Planshet CreatePlanshet()
		{
			var pltArrayObj = new PlanshArray(this.PriborName, this.ZwqkonlL4ND, this.U4akn5nn4s4);
			var _selected = this.Selected;

			// With AcumChannelsFromPlt off, only the PltAsmEntry items of Selected are used. With
			// it on, every Selected entry is taken as a PltAsmEntry.
			foreach (PltAsmEntry asm in (!this.AcumChannelsFromPlt ? (from s in this.selected
										   where s is PltAsmEntry
										   select s) : _selected.AsEnumerable<AsmEntry>()))
			{
				decimal angleStep;
				decimal nextAngle;
				decimal direction;
				decimal nodeStep;
				decimal nodeAngle;
				decimal sinNode;
				decimal sinShift;
				decimal groupRadius;
				decimal shift;

				// An AngleCount of 0 or 1 is treated as a single full turn of 360°.
				if (asm.AntenaCenter.AngleCount <= 1)
				{
					angleStep = 360.0M;
				}
				else
				{
					angleStep = 360.0M / asm.AntenaCenter.AngleCount;
				}
				// A negative height flips the sign, so HeightFull comes out positive and CurPos
				// negative. Angle then becomes asm.Angle − 2·step. For example, 30 with step 10
				// gives 10. A non-negative height keeps asm.Angle unchanged.
				if (asm.Height >= 0.0M)
				{
					direction = 1M;
					nextAngle = asm.Angle + angleStep;
				}
				else
				{
					direction = -1M;
					nextAngle = asm.Angle + direction * angleStep;
				}
				Planshet item = new Planshet(pltArrayObj)
				{
					HeightFull = asm.Height * direction,
					RecvRadius = asm.Radius,
					CurPos = asm.Radius * direction,
					Angle = nextAngle - angleStep,
					CdwKs = asm.L2,
					BlindAngle = asm.BlindAngle,
					MaxAngle = new decimal(Math.Abs((double)(asm.L1 - asm.L2))),
					CdwOn = asm.L1,
					NewAngle = 360.0M / asm.AntenaCenter.AngleCount,
					XmtrRadius = asm.AntenaCenter.RadiusTransmitter
				};
				if (this.AcumChannelsFromPlt)
				{
					// In accumulate mode, every planshet receives the channel masks of all
					// selected PltAsmEntry items, not only its own.
					foreach (PltAsmEntry pltEntry in from s in this.selected
													  where s is PltAsmEntry
													  select s)
					{
						item.ChlMask.Add(pltEntry.ChanelMask);
					}
				}
				foreach (MagneticGr magnetic in item.ListMagneticGrs)
				{
					MagneticGr magnetic2 = magnetic;
					// Finds the selected magnetics on this center whose node number equals the
					// group's NodeNumber. Only the first match is copied.
					Magnetic[] matches = (from s in _selected.Selmkntfps4lJ
											   where (asm.AntenaCenter == s.m87knmo7QrN) && (s.DodwnjP35Np() == magnetic2.NodeNumber)
											   select s).ToArray<Magnetic>();
					if (matches.Length > 0)
					{
						Magnetic source = matches[0];
						if (source != null)
						{
							// The copy keeps only the mask channels that pass MatchesHeader.
							// ModeWork is the state's index among eStateInfo names, or −1 if the
							// name is absent. The times are scaled by 1000 and truncated to int.
							Magnetic mag = new Magnetic
							{
								SensfThickness = source.SensfThickness,
								SizeZ = source.SizeZ,
								Mask = this.qR9knuLCs1p(source.Mask.Copy<ChannelAssigment>(), c => this.MatchesHeader(c)),
								ModeWork = Array.IndexOf(Enum.GetNames(typeof(eStateInfo)), source.State.ModeWork),
								TimeWork = (int)(source.TimeWork * 1000M),
								TimeOn = (int)(source.TimeOn * 1000M),
								TimeOff = (int)(source.TimeOff * 1000M),
								NodeNumber = -1
							};
							nodeStep = angleStep;

							if (asm.Height >= 0.0M)
								nodeAngle = item.Angle + (nodeStep * source.DodwnjP35Np());
							else
								nodeAngle = item.Angle - (nodeStep * source.DodwnjP35Np());

							// Takes the sine in degrees of the node angle plus MaxPlanshWidth. For
							// example, angle 0, step 10, node 3 and width 60 give sin 90° = 1, so
							// the coordinate equals the radius.
							sinNode = new decimal(Math.Sin(((double)(nodeAngle + this.MaxPlanshWidth)) * 3.1415926535897931 / 180.0));
							magnetic.ChannelMask.Add(mag);
							if (this.AcumChannelsFromPlt)
							{
								groupRadius = magnetic.Radius;
								sinShift = new decimal(Math.Sin(((double)(nodeAngle + this.MaxPlanshWidth)) * 3.1415926535897931 / 180.0));
								// Scales the difference between the planshet's projected position
								// and the group's current coordinate by |NewAngle /
								// MaxPlanshWidth|. Convert.ToInt32 rounds this shift to the
								// nearest integer before it is added to the projected radius.
								shift = new decimal(Math.Abs((double)(asm.NewAngle / this.MaxPlanshWidth))) * (((sinShift * asm.CurPos) - (groupRadius / 2M)) - (magnetic.CurCoord - (sinNode * magnetic.Radius)));
								magnetic.Coords.Add((sinNode * asm.Radius) + Convert.ToInt32(shift));
							}
							else
							{
								magnetic.Coords.Add(sinNode * item.RecvRadius);
							}
						}
					}
				}
				pltArrayObj.Add(item);
			}
			return pltArrayObj;
		}

		[GDisplayName("Заголовок сборки")]
		public string AsmNameHeader
		{
			get => this.asmNameHeader;
			set => this.asmNameHeader = value;
		}

		[Browsable(false)]
		public AsmEntriesCollection Selected
		{
			get => this.selected;
			set => this.selected = value;
		}

		[GDisplayName("Собирать каналы из планшетов"), TypeConverter(typeof(BooleanTypeConverter))]
		public bool AcumChannelsFromPlt { get; set; }

		[GDisplayName("Доступные элементы")]
		public AsmEntriesCollection Available
		{
			get => this.available;
			set => this.available = value;
		}

		[GDisplayName("Файл прибора"), Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor)), FileSearсh(Ext = ".pcfg", Path = @"Cfg\")]
		public string PriborName
		{
			get => this.priborName;
			set => this.priborName = value;
		}

		[GDisplayName("Максимальная ширина планшета")]
		public decimal MaxPlanshWidth
		{
			get => this.maxPlanshWidth;
			set => this.maxPlanshWidth = value;
		}

		[GDisplayName("Восстанавливать библиотеки"), TypeConverter(typeof(BooleanTypeConverter))]
		public bool MakeLibs
		{
			get => this.makeLibs;
			set => this.makeLibs = value;
		}

		[GDisplayName("Общие библиотеки")]
		public string[] ComonLibs
		{
			get => this.comonLibs;
			set => this.comonLibs = value;
		}

		public override string FileFilter =>
			"Сборки (*.casm)|*.casm";

		/// <summary>
		/// Resolves to an Asm folder beside the instrument file's folder. For example, Cfg\dev.pcfg
		/// gives Cfg\..\Asm.
		/// </summary>
		public override string DefaultDir =>
			Path.Combine(Path.GetDirectoryName(this.PriborName), @"..\Asm");

		/// <summary>
		/// Carries over five settings: instrument name, both collections, MakeLibs and
		/// MaxPlanshWidth. Header, common libraries, AcumChannelsFromPlt and picture variant are
		/// left at their defaults.
		/// </summary>
		public override XmlSerrializedObject CreateNew()
		{
			return new Asm
			{
				PriborName = this.PriborName,
				Selected = this.Selected,
				Available = this.Available,
				makeLibs = this.makeLibs,
				maxPlanshWidth = this.maxPlanshWidth
			};
		}

		public override string EditorCaption =>
			"Редактор сборок";
	}
}
