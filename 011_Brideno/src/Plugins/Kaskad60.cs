/*
 * Buffers register data pushed in by the registrator, writes selected entries to backup files, and
 * assembles per-device module lists for a planshet. RegDataReceived fills receivedData, and
 * StartRegistring drains it through SaveAllRd, which matches each entry's Command against the hex
 * strings in the addresses map. Activate, RegistratorConnected and AfterSetAsm each build
 * Kaskad60Module lists from database passports and the asm entries of Analyze.Current, then drive
 * the shared static controlPanel. Every UI path dereferences controlPanel, so it must hold a
 * control before those three methods run.
 */
using Brideno;
using Brideno.PresentationLayer;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Plugin whose side panel is one static control shared by all instances.
    /// </summary>
    public class Kaskad60 : BasePlugin
    {
        /// <summary>
        /// Static, so every Kaskad60 instance reads and writes the same panel; GetSidePanelControl
        /// hands out this reference.
        /// </summary>
        private static Kaskad60Control controlPanel;
        public static Kaskad60 Current;
        /// <summary>
        /// Filled by RegDataReceived and drained one entry at a time by SaveRD, which removes what
        /// it saves.
        /// </summary>
        private List<RegData> receivedData;
        private bool reading;
        /// <summary>
        /// Maps symbolic names to command strings; SaveAllRd and ReadDeviceProperties look entries
        /// up by key, so a missing key throws KeyNotFoundException. Every entry except Version is a
        /// four-digit hex literal with a 0x prefix, and SaveRD compares these strings to
        /// RegData.Command by exact text.
        /// </summary>
        private Dictionary<string, string> addresses;
        private bool loaded;
        /// <summary>
        /// FormatDeviceTime writes MarkTime into this object, so it must reference an instance
        /// before that method runs.
        /// </summary>
        private RegData timeData;
        public List<Kaskad60Module> Modules;

        public Kaskad60()
        {
            this.receivedData = new List<RegData>();
            this.reading = false;
            // Version is the only entry built with string.Format; the rest are fixed literals.
            this.addresses = new Dictionary<string, string>
            {
                {
                    "Version",
                    string.Format("v{0}.{1}.{2}", 1, "0-X32", "21061115")
                },
                {
                    "SPO2Package",
                    "0xA606"
                },
                {
                    "SPO2FrecPoint",
                    "0x0216"
                },
                {
                    "SPO2FormProg",
                    "0x7C0B"
                },
                {
                    "INITIALIZE_MEAN",
                    "0x9205"
                },
                {
                    "TOTAL_PROGRAM",
                    "0x0713"
                },
                {
                    "MSK",
                    "0x0E15"
                },
                {
                    "RESP_FREQ",
                    "0x0A17"
                },
                {
                    "HOLTER1",
                    "0x0E11"
                },
                {
                    "HOLTER2",
                    "0x0F11"
                },
                {
                    "MKS_MM",
                    "0x1A1A"
                },
                {
                    "SPO2AL_BUFFER",
                    "0x021C"
                },
                {
                    "APVER_PTR",
                    "0x001D"
                },
                {
                    "LF_BUF",
                    "0x001E"
                },
                {
                    "AS_BUF",
                    "0x051E"
                },
                {
                    "SPO2_WORK_BUF",
                    "0x261E"
                },
                {
                    "TRAVELING_ECG_POINTS",
                    "0x8029"
                },
                {
                    "PULSEGRAPH_BUFFER",
                    "0x002E"
                },
                {
                    "PEF",
                    "0x6E34"
                },
                {
                    "ECG_WORK",
                    "0x762D"
                },
                {
                    "THE_FIRST_ROLL_DATA_A1",
                    "0x01C0"
                },
                {
                    "THE_FIRST_ROLL_DATA_A2",
                    "0x000A"
                },
                {
                    "THE_FIRST_ROLL_DATA_A3",
                    "0x001A"
                },
                {
                    "THE_FIRST_ROLL_DATA_B1",
                    "0x012E"
                },
                {
                    "THE_FIRST_ROLL_DATA_B2",
                    "0x0130"
                },
                {
                    "THE_FIRST_ROLL_DATA_B3",
                    "0x004A"
                },
                {
                    "THE_FIRST_ROLL_DATA_B4",
                    "0x005A"
                },
                {
                    "THE_FIRST_ROLL_DATA_B5",
                    "0x0145"
                },
                {
                    "THE_FIRST_ROLL_DATA_B6",
                    "0x014A"
                },
                {
                    "BRAINSTORM",
                    "0x0FC8"
                },
                {
                    "LFHP_CONST",
                    "0x0007"
                },
                {
                    "AS_CURVE_A",
                    "0x001F"
                },
                {
                    "AS_CURVE_B",
                    "0x0020"
                },
                {
                    "AS_UP_C_CURVE",
                    "0x0021"
                },
                {
                    "AS_ALL_C_CURVE",
                    "0x0022"
                },
                {
                    "AS_PL_C_CURVE",
                    "0x0023"
                },
                {
                    "BRAIN_CONST",
                    "0x0011"
                },
                {
                    "LEFT_MINSKO_TOP_CURVE",
                    "0x0030"
                },
                {
                    "RIGHT_MINSKO_TOP_CURVE",
                    "0x0040"
                },
                {
                    "LEFT_MINSKO_LOW_CURVE",
                    "0x0031"
                },
                {
                    "RIGHT_MINSKO_LOW_CURVE",
                    "0x0041"
                },
                {
                    "LEFT_MINSKO_CENTRAL_CURVE",
                    "0x0750"
                },
                {
                    "RIGHT_MINSKO_CENTRAL_CURVE",
                    "0x0770"
                },
                {
                    "TRAVELING_ECG_BUF",
                    "0x0051"
                },
                {
                    "MINSKODAN_SPO2_BUF",
                    "0x0F52"
                },
                {
                    "MINSKO_LEN",
                    "0x0C53"
                },
                {
                    "MINSKO_HP_BUF",
                    "0x0864"
                },
                {
                    "MINSKO_LP_BUF",
                    "0x0065"
                },
                {
                    "MINSKO_SEG_END",
                    "0x1169"
                },
                {
                    "TIME",
                    "0x9074"
                },
                {
                    "TIME_FOR_TITLE_LISTS",
                    "0x7975"
                },
                {
                    "hardware_id",
                    "0x29FF"
                },
                {
                    "firmware_id",
                    "0x2AFF"
                },
                {
                    "config_id",
                    "0x0D10"
                },
                {
                    "GAIN_CONST",
                    "0x0003"
                }
            };
            this.loaded = false;
            // 60000 ms, so a registration period lasts one minute.
            base.RegistringTimeMSec = 60000;
        }

        public override void RegDataReceived(RegData raw)
        {
            // Drops entries whose Command or Name is the empty string; a null Command or Name is
            // not equal to "" and is kept. A null raw throws NullReferenceException.
            if (raw.Command != "" && raw.Name != "")
            {
                this.receivedData.Add(raw);
            }
        }

        /// <summary>
        /// Takes the first buffered entry whose Command equals cmd, removes it and saves it under
        /// name; later entries with the same command stay buffered for later calls. No match means
        /// nothing happens.
        /// </summary>
        public void SaveRD(string cmd, string name)
        {
            try
            {
                RegData regData = this.receivedData.Find((RegData rd) => rd.Command == cmd);
                if (regData != null)
                {
                    // Removal comes before Save, so the entry leaves the buffer even when Save
                    // throws and the exception goes to Warning.OnException.
                    this.receivedData.Remove(regData);
                    regData.Save(name);
                }
            }
            catch (Exception ex)
            {
                Warning.OnException(ex);
            }
        }

        /// <summary>
        /// Each SaveRD catches its own errors, so one failed save does not stop the rest; the outer
        /// catch only handles directory creation and dictionary lookups, and those stop the
        /// remaining saves.
        /// </summary>
        public void SaveAllRd()
        {
            try
            {
                // Concatenated without a separator, so StaticDir must end with one for the folder
                // to land inside it; Create does nothing if the directory already exists.
                new DirectoryInfo(PrintDevice.StaticDir + "kaskadbackup").Create();
                this.SaveRD(this.addresses["SPO2Package"], "kaskadbackup/b8_1");
                // Derived address: Convert.ToInt32 with base 16 accepts the 0x prefix, so "0x1A1A"
                // is 6682; adding 28 gives 6710, and ToString("X4") gives "1A36". Unlike the other
                // lookups the result has no 0x prefix, so it only matches a Command stored in that
                // form.
                this.SaveRD((Convert.ToInt32(this.addresses["MKS_MM"], 16) + 28).ToString("X4"), "kaskadbackup/brain_lim_2_3");
                this.SaveRD(this.addresses["AS_UP_C_CURVE"], "kaskadbackup/cardio_up");
                this.SaveRD(this.addresses["AS_ALL_C_CURVE"], "kaskadbackup/cardio_all");
                this.SaveRD(this.addresses["AS_PL_C_CURVE"], "kaskadbackup/cardio_low");
                this.SaveRD(this.addresses["LEFT_MINSKO_TOP_CURVE"], "kaskadbackup/minsko_left_top");
                this.SaveRD(this.addresses["LEFT_MINSKO_LOW_CURVE"], "kaskadbackup/minsko_left_low");
                this.SaveRD(this.addresses["RIGHT_MINSKO_TOP_CURVE"], "kaskadbackup/minsko_right_top");
                this.SaveRD(this.addresses["RIGHT_MINSKO_LOW_CURVE"], "kaskadbackup/minsko_right_low");
                this.SaveRD(this.addresses["LEFT_MINSKO_CENTRAL_CURVE"], "kaskadbackup/minsko_left_central");
                this.SaveRD(this.addresses["RIGHT_MINSKO_CENTRAL_CURVE"], "kaskadbackup/minsko_right_central");
                this.SaveRD(this.addresses["RESP_FREQ"], "kaskadbackup/tonus_low");
                this.SaveRD(this.addresses["AS_BUF"], "kaskadbackup/cardio");
            }
            catch (Exception ex)
            {
                Warning.OnException(ex);
            }
        }

        public override void StartRegistring()
        {
            // Flushes the backup before the base class starts a new registration, so data buffered
            // from the previous run is written first.
            this.SaveAllRd();
            base.StartRegistring();
        }

        /// <summary>
        /// data needs at least ten elements (indexes 3 to 9), and each value is cast to byte,
        /// keeping only its low 8 bits. data[5], data[4] and data[3] are hour, minute and second;
        /// data[7] is added to 2000 for the year, and data[8] and data[9] are month and day.
        /// </summary>
        private string FormatDeviceTime(ushort[] data)
        {
            // Built on 1 January of year 1, so MarkTime is the minute count from now back to that
            // day, a negative number near minus one billion. An hour above 23 or a minute or
            // second above 59 throws ArgumentOutOfRangeException, which this method does not
            // catch.
            DateTime d = new DateTime(1, 1, 1, (int)((byte)data[5]), (int)((byte)data[4]), (int)((byte)data[3]));
            this.timeData.MarkTime = Convert.ToInt32((d - DateTime.Now).TotalMinutes);
            // Example: hour 9, minute 5 and second 0 format with "00" as 09:05:00 after the date
            // line and a CRLF; an invalid month or day throws.
            return string.Format("date:{0}\r\n{1}:{2}:{3}", new object[]
            {
                new DateTime(2000 + Convert.ToInt32((byte)data[7]), Convert.ToInt32((byte)data[8]), Convert.ToInt32((byte)data[9])).ToString("dd.MM.yyyy"),
                ((byte)data[5]).ToString("00"),
                ((byte)data[4]).ToString("00"),
                ((byte)data[3]).ToString("00")
            });
        }

        /// <summary>
        /// The getter always returns true; assigning any value calls StartRegistring, which flushes
        /// the backup and then starts base registration.
        /// </summary>
        public bool ReadingIDs
        {
            get
            {
                return true;
            }
            set
            {
                this.StartRegistring();
            }
        }

        private void ReadDeviceProperties()
        {
            try
            {
                // Sends the Version entry as the command with a count of 4 and takes element [4]
                // of the reply, so the reply must hold at least five elements or an exception goes
                // to Warning.OnException.
                DeviceProperties deviceProperties = new DeviceProperties
                {
                    Data = this.RequestRegData(this.addresses["Version"], 4)[4]
                };
                DeviceDTOService instance = DeviceDTOService.Instance;
                // The device record is looked up by the parsed type and serial and then saved, and
                // it becomes this plugin's Device.
                this.Device = instance.GetByTypeSerial(deviceProperties.Type, deviceProperties.Serial);
                instance.Save(this.Device);
            }
            catch (Exception ex)
            {
                Warning.OnException(ex);
            }
        }

        public override void BeforeGetSerialNumbers()
        {
            Kaskad60Control kaskad60Control = Kaskad60.controlPanel;
            if (kaskad60Control != null)
            {
                kaskad60Control.BeforeGetSerialNumbers();
            }
            // FindForm returns null when the panel is not hosted on a form; if it is hosted, that
            // form is closed before IDs are read.
            Form form = Kaskad60.controlPanel.FindForm();
            if (form != null)
            {
                form.Close();
            }
            // Goes through the ReadingIDs setter, so closing the form is followed by the backup
            // flush and base registration start.
            this.ReadingIDs = true;
        }

        /// <summary>
        /// Picks modules in priority order: a non-null result for the module linked through the
        /// planshet's kask_unit entry, then the device's only module, then the user's choice in a
        /// dialog. Cancelling the dialog returns an empty list.
        /// </summary>
        public List<Kaskad60Module> SelecteModules()
        {
            List<Kaskad60Module> list = Db.Inst.LoadMany<Kaskad60Module>("select * from kaskad_modules where device_id = " + base.DeviceId, "");
            // Find returns the first PltAsmEntry whose AdditionalInfo is "kask_unit"; other entry
            // types are skipped by the type check.
            Brideno.Registration.PltAsmEntry pltAsmEntry = this.Plt.GetAsmEntries().Find(delegate (Brideno.Registration.AsmEntry entry)
            {
                if (entry is Brideno.Registration.PltAsmEntry)
                {
                    return ((Brideno.Registration.PltAsmEntry)entry).AdditionalInfo == "kask_unit";
                }

                return false;
            }) as Brideno.Registration.PltAsmEntry;
            // The linked query filters by both the entry's RightItemId and this device, so a
            // module of another device is not returned.
            List<Kaskad60Module> linkedModules = (pltAsmEntry != null) ? Db.Inst.LoadMany<Kaskad60Module>(string.Format("select * from kaskad_modules where id = {0} and device_id = {1}", pltAsmEntry.RightItemId, base.DeviceId), "") : null;
            if (linkedModules != null)
            {
                return linkedModules;
            }
            if (list.Count == 1)
            {
                return list;
            }
            using (Kaskad60Module_SelForm kaskad60Module_SelForm = new Kaskad60Module_SelForm(list))
            {
                if (DialogResult.OK == kaskad60Module_SelForm.ShowDialog())
                {
                    return new List<Kaskad60Module>
                    {
                        kaskad60Module_SelForm.SelectedModule
                    };
                }
            }
            return new List<Kaskad60Module>();
        }

        private Brideno.Registration.Asm GetAsm(Brideno.Registration.Planshet planshet)
        {
            return planshet.IGBxM();
        }

        /// <summary>
        /// Builds a tool-strip form, fills the module list on a worker task and blocks until that
        /// task ends, then checks preconditions and raises the side panel. GetResult rethrows any
        /// exception from the task on the calling thread.
        /// </summary>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            List<Kaskad60Module> list = new List<Kaskad60Module>();
            this.MoreInfoPerAsmType = new Dictionary<string, object>();
            Form form = this.aLJ95NHaLO5(2, base.GetSerialWithToolStrip);
            Button curvesButton = new System.Windows.Forms.Button();
            curvesButton.Text = "Скачать график" + Environment.NewLine + "КАСКАД";
            curvesButton.Width = 90;
            curvesButton.Height = 30;
            Control buttonControl = curvesButton;
            // The click handler uses the plt passed to Activate, not this.Plt.
            buttonControl.Click += delegate (System.Object sender, System.EventArgs e)
            {
                GetCurvesFromAsm(plt);
            };
            form.AddControlToToolStrip(buttonControl);
            // An empty 5-pixel-wide panel follows the curves button in the tool strip; the
            // variable control is reused inside the task's UI callback.
            Control control = new System.Windows.Forms.Panel();
            control.Width = 5;
            form.AddControlToToolStrip(control);
            form.Name = "F#281057024410#";
            form.Parent = this.Plt.Planshet.ParentForm;
            form.Width = 840;
            form.Height = 573;
            form.Text = @"МОДУЛЬ НА ТЕРРИТОРИИ РОССИИ";
            // Asm type id of the incoming planshet; the passport filter below uses it to admit
            // this type even when it has no passport.
            Int32 AstMode = PrntDevice.GetAsmTypeDTO(plt.asmTypeId).Id;
            Task.Run(delegate ()
            {
                // Stored config_id plus one; for example, config_id 2 gives 3, which selects the
                // Belarus title below.
                int passportCondition = Convert.ToInt32(Db.Inst.ReadValue("SELECT config_id from kaskad_selected_config where device_id = " + Device.Id)) + 1;

                form.Controls.Add(this.RcSXCNcFejF0i(form.ClientSize, form));
                if (Brideno.Registration.ReinginProtocol.Current is Brideno.Registration.jcsi)
                {
                    ((Brideno.Registration.jcsi)Brideno.Registration.ReinginProtocol.Current).dSww9EjXaa();
                }
                this.DRV95OVRvV(plt, form);
                // Replaces the closure's list with clones of the modules the panel selects, so the
                // additions below go into the copies.
                list = Kaskad60.controlPanel.SelecteModules().ConvertAll((Kaskad60Module mm) => (Kaskad60Module)mm.CloneNotRecursive());
                foreach (AsmTypeDTO asmTypeDTO2 in PrntDevice.GetArchAsmTypes())
                {
                    PassportDTO passport = PrntDevice.GetPassportDTO(Device, asmTypeDTO2.Id, passportCondition);
                    // && binds tighter than ||, so a type is added when it equals AstMode and its
                    // passport is missing or has Id 0, or when any type has a passport with Id
                    // above 0. Example: AstMode 5 with no passport is added; type 7 with passport
                    // Id 12 is added; type 7 with no passport is not.
                    if (asmTypeDTO2.Id == AstMode
                        &&
                        (passport == null || Convert.ToInt32(passport.Id) ==0)
                        ||
                        passport != null                               
                        && Convert.ToInt32(passport.Id) > 0)
                    {
                        // The foreach variable is fresh on each pass, so every ReadAndSave
                        // delegate keeps the asm type it was built for.
                        list.Add(new Kaskad60Module
                        {
                            Left = true,
                            Right = false,
                            DeviceId = this.Device.Id,
                                ReadAndSave = delegate (Brideno.Registration.Planshet plt1)
                            {
                                plt1.AddAsmEntryAndSave(asmTypeDTO2, "kask_brain");
                            }
                        });
                    }
                }

                // Only passportCondition 3 gives the Belarus title; every other value keeps the
                // Russia title set earlier.
                form.Text = passportCondition == 3
                    ? @"МОДУЛЬ НА ТЕРРИТОРИИ БЕЛАРУСИ"
                    : @"МОДУЛЬ НА ТЕРРИТОРИИ РОССИИ";

                GuiHelpers.R0yDBxcDgJ6(delegate
                {
                    int rowHeight = 27;
                    // Rows are 27 px tall and start 3 px down; for example, a return value of 2
                    // places the first checkbox at Y = 57.
                    Point location = new Point{ X = 0, Y = ContentWindowMicroControl.XYuyTxD0iVN() * rowHeight + 3 };
                    foreach (Kaskad60Module m in list)
                    {
                        control = new System.Windows.Forms.CheckBox();
                        control.Text = "Управление " + m.AsmType.Text;
                        control.Width = 150;
                        control.Height = 27;
                        control.Location = location;
                        form.Controls.Add(control);
                        // || short-circuits, so the confirmation dialog appears only for modules
                        // whose entry result is Empty, once per such module.
                        control.Enabled = (!m.PltAsmEntry.FzK9JXjjtm().Empty || GuiHelpers.Confirm(plt.ReadSerial() + "\nавтономный режим?", "Спросим железяку", MessageBoxDefaultButton.Button1));
                        location.Y += rowHeight;
                    }
                    // After the loop control is the last checkbox, or the 5-pixel panel if the
                    // list was empty, and it moves to the next free row.
                    control.Location = location;
                    // The module whose type name matches the returned name is removed when no asm
                    // in the current analysis has its type.
                    Kaskad60Module removable = list.Find(mm => mm.AsmType.Name == Wf43HH0lVbq.SSC3gRvX3y());
                    if (removable != null && Brideno.Registration.Analyze.Current.Asms.Find((Spectr asm) => (((Brideno.Registration.AsmEntry)asm.Asm).AsmType == removable.AsmType)) == null)
                    {
                        list.Remove(removable);
                    }
                    // modules is the same list object, so additions here show up in list; they are
                    // made after the checkboxes, so they get none.
                    List<Kaskad60Module> modules = list;
                    foreach (Brideno.Registration.Spectr spectr in Brideno.Registration.Analyze.Current.Asms)
                    {
                        if (spectr.Asm is Brideno.Registration.AsmEntry && modules.Find((Kaskad60Module mm) => mm.AsmType == ((Brideno.Registration.AsmEntry)spectr.Asm).AsmType) == null)
                        {
                            modules.Add(new Kaskad60Module
                            {
                                Left = true,
                                Right = false,
                                DeviceId = this.Device.Id,
                                ReadAndSave = delegate (Brideno.Registration.Planshet plt1)
                                {
                                    plt1.AddAsmEntryAndSave(((Brideno.Registration.AsmEntry)spectr.Asm).AsmType, spectr.TypeName);
                                }
                            });
                        }
                    }
                }, 500);
            }).GetAwaiter().GetResult();
            // Throws when the form ended up with zero width outside supplier mode.
            if (form.Width == 0 && !this.Plt.IsAstMode)
            {
                throw new Exception("Прибор не подключен");
            }
            // Throws when the planshet has no asms at all, whatever happened in the task.
            if (this.Plt.asms == null || this.Plt.asms.Count == 0)
            {
                throw new Exception("Тонометр не в режиме поставщика и модуль не подключен к прибору");
            }
            // BringToFront must run on the panel's UI thread, so calls from other threads are
            // marshalled through Invoke.
            if (Kaskad60.controlPanel.InvokeRequired)
            {
                Kaskad60.controlPanel.Invoke(new MethodInvoker(delegate
                {
                    Kaskad60.controlPanel.BringToFront();
                }));
            }
            else
            {
                Kaskad60.controlPanel.BringToFront();
            }
        }

        public override object GetSidePanelControl()
        {
            return Kaskad60.controlPanel;
        }

        /// <summary>
        /// Raises the panel, builds one module per matching archive asm type plus one per uncovered
        /// analysis asm entry, runs each module's ReadAndSave, then loads the planshet into the
        /// panel and resizes its form.
        /// </summary>
        public override void RegistratorConnected()
        {
            this._m4YKimurP();
            if (Kaskad60.controlPanel.InvokeRequired)
            {
                Kaskad60.controlPanel.Invoke(new MethodInvoker(delegate
                {
                    Kaskad60.controlPanel.BringToFront();
                }));
            }
            else
            {
                Kaskad60.controlPanel.BringToFront();
            }
            List<Kaskad60Module> list = new List<Kaskad60Module>();
            foreach (AsmTypeDTO asmType in PrntDevice.GetArchAsmTypes())
            {
                int Passport = 1;
                // Re-read from the database on every pass; the initial 1 is always overwritten.
                Passport = Convert.ToInt32(Db.Inst.ReadValue("SELECT config_id from kaskad_selected_config where device_id = " + Device.Id)) + 1;
                PassportDTO passport = PrntDevice.GetPassportDTO(Device, asmType.Id, Passport);  
                // Both branches require the same id match and between them cover a null and a
                // non-null passport, so the test reduces to asmType.Id equal to
                // GetAsm(this.Plt).Id.
                if (asmType.Id == this.GetAsm(this.Plt).Id
                    && passport != null ||
                    asmType.Id == this.GetAsm(this.Plt).Id
                    && passport == null)                    
                {
                    list.Add(new Kaskad60Module
                    {
                        Left = true,
                        Right = false,
                        DeviceId = this.Device.Id,
                        ReadAndSave = delegate (Brideno.Registration.Planshet plt)
                        {
                            plt.AddAsmEntryAndSave(asmType, "kask_brain");
                        }
                    });
                }
            }
            // Alias of list, so the analysis-derived modules added here are also run by the
            // ForEach below.
            List<Kaskad60Module> modules = list;
            foreach (Brideno.Registration.Spectr spectr in Brideno.Registration.Analyze.Current.Asms)
            {
                if (spectr.Asm is Brideno.Registration.AsmEntry && modules.Find((Kaskad60Module m) => m.AsmType == ((Brideno.Registration.AsmEntry)spectr.Asm).AsmType) == null)
                {
                    modules.Add(new Kaskad60Module
                    {
                        Left = true,
                        Right = false,
                        DeviceId = this.Device.Id,
                        ReadAndSave = delegate (Brideno.Registration.Planshet plt)
                        {
                            plt.AddAsmEntryAndSave(((Brideno.Registration.AsmEntry)spectr.Asm).AsmType, spectr.TypeName);
                        }
                    });
                }
            }
            // Each ReadAndSave adds an asm entry to this.Plt and saves it, in list order: passport
            // modules first, then analysis ones.
            list.ForEach(delegate (Kaskad60Module bpm)
            {
                bpm.ReadAndSave(this.Plt);
            });
            this.Plt.ReadSerial();
            string commentSuffix = "";
            if (this.Plt.Comment == null)
            {
                this.Plt.Comment = "";
            }
            // Queries the panel on the UI thread; a null result aborts with an exception before
            // Comment is set or the panel is activated.
            Kaskad60Module kaskad60Module = GuiHelpers.Invoke<Kaskad60Module>(() => Kaskad60.controlPanel.IFt(20));
            if (kaskad60Module == null)
            {
                throw new Exception("Не указан какой то прибор");
            }
            this.Comment = this.Plt.Comment + commentSuffix;
            GuiHelpers.R0yDBxcDgJ6(new Action(this.Control.ActivateAll));
            // Runs after the panel is activated, so the form is filled with every control already
            // enabled.
            this.LoadPltToForm(this.Plt, GetPriborConfiguration());
            Form form = this.Control.FindForm();
            if (form != null)
            {
                form.Width = 300;
                form.Height = 600;
            }
        }

        /// <summary>
        /// Reflection finds the method by name on the panel's runtime type, including non-public
        /// members; overloads with that name make GetMethod throw AmbiguousMatchException, and no
        /// match leaves null and fails at Invoke. Errors inside the target arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        private void LoadPltToForm(Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            Kaskad60.controlPanel.GetType().GetMethod("LoadPltToForm", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Kaskad60.controlPanel, new object[]
            {
                plt,
                cfg
            });
        }

        public void SendAsmToVulcan(Brideno.Registration.Planshet plt)
        {
            this.SendAsmToVulcan(plt, null);
        }

        public void SendAsmToVulcan(Brideno.Registration.Planshet plt, string oneTimeCmd)
        {
            // Outside supplier mode the data is still sent, but with port -1 instead of the
            // planshet's port number.
            if (!plt.IsAstMode)
            {
                ColorLogger colorLogger = new ColorLogger(true, false);
                colorLogger.WriteLine("На приборе не активен режим поставщика", LogSeverity.Warning);
                colorLogger.WriteLine("Отправляем данные без прибора и возвращаемся...", LogSeverity.Info);
                this.SendDataViaHttp(plt, 0, oneTimeCmd, -1);
                return;
            }
            this.SendDataViaHttp(plt, 0, oneTimeCmd, plt.Planshet.PortNum);
        }

        public void SendOneTimeCmd(string cmd)
        {
            this.SendAsmToVulcan(this.Plt, cmd);
        }

        /// <summary>
        /// Collects the modules stored for the planshet's asm entries and its kask_unit entry,
        /// removes duplicates, copies their database ids onto the matching panel modules, and
        /// starts a polling thread. The tool-strip call at the end runs whether or not that
        /// succeeded.
        /// </summary>
        public override void AfterSetAsm(Brideno.Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            try
            {
                // One Load per asm entry; an entry with no stored module gives null, which is
                // removed further down.
                List<Kaskad60Module> list = plt.GetAsmEntries().ConvertAll((Brideno.Registration.AsmEntry cc) => Db.Inst.Load<Kaskad60Module>(string.Format("select * from kaskad_modules where device_id = {0} and asm_type_id = {1}", base.DeviceId, cc.AsmType.Id)));
                Kaskad60Module kaskad60Module = Db.Inst.Load<Kaskad60Module>("select * from " + "kaskad_modules" + " where right_item_id = (select id from asm_entry where additional_info = 'kask_unit' and plt_id = " + plt.Id.ToString() + ") and bottom_item_id = " + cfg.Items["kask"].R1wiyr5DfNX().Id.ToString() + " and device_id = " + base.DeviceId);
                if (kaskad60Module != null)
                {
                    list.Add(kaskad60Module);
                }
                else
                {
                    // Without a kask_unit module, modules lacking a bottom asm are dropped.
                    list.RemoveAll((Kaskad60Module kme) => kme.BottomAsm == null);
                }
                list.RemoveAll((Kaskad60Module m) => m == null);
                List<Kaskad60Module> distinctModules = new List<Kaskad60Module>();
                foreach (Kaskad60Module kaskad60Module2 in list)
                {
                    Kaskad60Module kme = kaskad60Module2;
                    // The first module for each combination of id, pribor item, asm type, bottom
                    // asm and right asm is kept; later copies are skipped.
                    if (distinctModules.Find((Kaskad60Module other) => other.Id == kme.Id && other.PltAsmEntry.PriborItemId == kme.PltAsmEntry.PriborItemId && other.AsmType.Id == kme.AsmType.Id && other.BottomAsm.Id == kme.BottomAsm.Id && other.RightAsm.Id == kme.RightAsm.Id) == null)
                    {
                        distinctModules.Add(kme);
                    }
                }
                list = distinctModules;
                foreach (Kaskad60Module kaskad60Module3 in list)
                {
                    Kaskad60Module kme = kaskad60Module3;
                    // The panel's module list is searched on the UI thread; the first module with
                    // the same planshet, asm type and a bottom asm equal to the placement's parent
                    // item takes the database id.
                    Kaskad60Module kaskad60Module4 = GuiHelpers.Invoke<Kaskad60Module>(delegate
                    {
                        foreach (Kaskad60Module kaskad60Module5 in Kaskad60.controlPanel.Modules)
                        {
                            if (kaskad60Module5.PltAsmEntry.PltId == kme.PltAsmEntry.PltId && kaskad60Module5.AsmType.Id == kme.AsmType.Id && kaskad60Module5.BottomAsm.Id == plt.Placement.ParentItem.Id)
                            {
                                return kaskad60Module5;
                            }
                        }
                        return null;
                    });
                    if (kaskad60Module4 != null)
                    {
                        kaskad60Module4.Id = kme.Id;
                    }
                }
                // Polls once a second until the panel's form is hidden; new Thread creates a
                // foreground thread, so it keeps the process alive while it runs.
                new Thread(delegate ()
                {
                    Form form = Kaskad60.controlPanel.FindForm();
                    while (form.Visible)
                    {
                        this._mCxVj13ui7dNwae94KE();
                        Thread.Sleep(1000);
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                // Reports the innermost exception, so a TargetInvocationException from reflection
                // is unwrapped to its cause.
                Exception innermost = ex;
                while (innermost.InnerException != null)
                {
                    innermost = innermost.InnerException;
                }
                Warning.OnException(innermost);
            }
            Kaskad60 kk = this;
            Action action = delegate ()
            {
                kk.GetSerialWithToolStrip();
            };
            // The current AfterOpenToolstripAction is wrapped before aLJ95NHaLO5 runs and written
            // back afterwards, so any value set during that call is replaced by the earlier one.
            Action afterOpenAction = new Action(this.AfterOpenToolstripAction);
            kk.aLJ95NHaLO5(2, action);
            if (afterOpenAction != null)
            {
                this.AfterOpenToolstripAction = afterOpenAction;
            }
        }

        public static void ParseCurves(Brideno.Registration.Planshet plt)
        {
        }
    }
}
