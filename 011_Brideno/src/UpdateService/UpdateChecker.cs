/*
 * Runs a remote update service that answers version queries and serves core updates, firmware,
 * plate packages, licences, and files from the settings folder. Large payloads are never returned
 * in one reply. A method returns a DownloadCacheInfo that points at a file: a numbered cache slot,
 * the core update archive, or a name relative to SettingsPath. The client then pulls that file in
 * chunks through LoadPart, LoadPart2 or LoadFile. Folder locations come from
 * UpdateServerConfig.Instance, and client-supplied names pass through CombineWithinBase, which
 * throws for anything that resolves outside its base folder. Most public methods write to a daily
 * log through AddLog and log, then rethrow, any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.IO;
using Brideno;
using System.Diagnostics;
using Brideno.Registration;
using Brideno.Registration.Data;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Mail;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Xml.Serialization;

namespace Brideno.UpdateService
{
    /// <summary>
    /// IncludeExceptionDetailInFaults sends server exception details back to WCF clients. Deriving
    /// from MarshalByRefObject lets remoting clients get a proxy to the hosted instance rather than
    /// a serialized copy.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [Serializable]
    public  class UpdateChecker
       : MarshalByRefObject, Brideno.Registration.Data.IUpdateChecker
    {
        /// <summary>
        /// These static accessors read UpdateServerConfig.Instance on every access; nothing is
        /// cached in this class.
        /// </summary>
        public static string SettingsPath { get { return UpdateServerConfig.Instance.SettingsPath; } }
        public static string LicencePath { get { return UpdateServerConfig.Instance.LicencePath; } }
        public static string Pass { get { return UpdateServerConfig.Instance.Pass; } }
        public static string HorizFirmwarePath { get { return UpdateServerConfig.Instance.HorizFirmwarePath; } }
        /// <summary>
        /// Only CoreUpdateVer.v30 maps to CoreUpdateFile; every other value, v31 included, yields
        /// CoreUpdateFile31.
        /// </summary>
        public static string GetCoreUpdateFile(CoreUpdateVer ver)
        {
            if (ver == CoreUpdateVer.v30)
            { return UpdateServerConfig.Instance.CoreUpdateFile; }
            return UpdateServerConfig.Instance.CoreUpdateFile31;
        }

        public static string WorkingPath 
        {
            get 
            {
                return RegPaths.App;
            }
        }


        /// <summary>
        /// The getter creates the Cache folder under WorkingPath if it is missing, so callers can
        /// write into it at once. It holds the numbered slot files from MakeCacheLink and the files
        /// unpacked by the core version properties.
        /// </summary>
        public string CachePath
        {
            get
            {
                string r = Path.Combine(WorkingPath, "Cache");
                if (!Directory.Exists(r))
                {
                    Directory.CreateDirectory(r);
                }
                return r;
            }
        }


        #region WCF
        public static void StartWcf()
        {
            UpdateServiceWcfStarter.StartWcf<UpdateChecker, IUpdateChecker>();
        }
        #endregion

        #region Remoting
        /// <summary>
        /// Both the remoting registration and GetWcfUri use this host name and port. StartRemoting
        /// repeats the same name as a literal, so the two must be changed together.
        /// </summary>
        public const string HostName = "UpdateServerHost.rem";
        public const int PortNumber = 15185;

        /// <summary>
        /// Holds the channel opened by StartRemoting so that StopRemoting can unregister it; it
        /// stays null until StartRemoting runs.
        /// </summary>
        static TcpChannel RemotingTcpChannel = null;

        public static void StopWcf()
        {
            UpdateServiceWcfStarter.StopWcf();
        }

        /// <summary>
        /// In Singleton mode one UpdateChecker instance serves every remoting call. Instance state
        /// such as the lazily created Mongo provider is therefore shared by all remoting clients.
        /// </summary>
        public static void StartRemoting()
        {
            RemotingTcpChannel = new TcpChannel(PortNumber);
            ChannelServices.RegisterChannel(RemotingTcpChannel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(UpdateChecker), "UpdateServerHost.rem", WellKnownObjectMode.Singleton);
        }

        public static void StopRemoting()
        {
            // Calling StopRemoting before StartRemoting does nothing, because no channel has been
            // stored yet.
            if (RemotingTcpChannel != null)
            {
                ChannelServices.UnregisterChannel(RemotingTcpChannel);
            }


        }
        #endregion

        #region WCF

        public static Uri GetWcfUri(string adr)
        {
            return new Uri("net.tcp://" + adr + ":" + PortNumber + "/" + HostName);
        }

        public static System.ServiceModel.Channels.Binding GetWcfBinding()
        {
            BasicHttpBinding b = new BasicHttpBinding();
            // 100 * 1024 * 1024 = 104,857,600 bytes is the largest message accepted. The reader
            // quota below limits any single array in a message to 1,048,576 bytes.
            b.MaxReceivedMessageSize = 100 *1024 * 1024;
            b.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            b.ReaderQuotas.MaxArrayLength = 1048576;
            b.Security.Mode = BasicHttpSecurityMode.None;
            b.UseDefaultWebProxy = true;
            return b;
        }

        #endregion


        /// <summary>
        /// A null cat searches every category that GetPltCategories(true) returns; otherwise only
        /// the folder for cat is searched. All file paths are gathered first. An item is then built
        /// for each file and kept if it matches searchStr, until maxCount matches are held. A
        /// maxCount of zero or less returns an empty array.
        /// </summary>
        public PltDownloadItem [] GetPlts(string cat, string searchStr, int maxCount)
        {
            List<string> files = new List<string>();
            if (cat == null)
            {
                string[] cats = GetPltCategories(true);
                for (int i = 0; i < cats.Length; i++)
                {
                    string curcat = cats[i];
                    files.AddRange(GetPlanshFiles(System.IO.Path.Combine(PlanshPath, curcat)));
                }
            }
            else
            {
                files.AddRange(GetPlanshFiles(System.IO.Path.Combine(PlanshPath, cat)));
            }

            List<PltDownloadItem> res = new List<PltDownloadItem>();
            foreach (string f in files)
            {
                // The limit is checked before CreateItem runs, so no item is built once maxCount
                // matches have been collected.
                if (res.Count >= maxCount)
                    break;
                PltDownloadItem st = PltDownloadItemHelper.CreateItem(f, SettingsPath);
                if (st.MatchSearch(searchStr))
                    res.Add(st);
            }
            return res.ToArray();
        }

        /// <summary>
        /// Root folder of the plate package categories; each subfolder is one category holding
        /// *.pltzip files.
        /// </summary>
        private string PlanshPath
        {
            get 
            {
                return System.IO.Path.Combine(UpdateServerConfig.Instance.SettingsPath, Brideno.RegPaths.PlanshetFileName);
            }
        }

        private string[] GetPlanshFiles(string path)
        {
            return Directory.GetFiles(path, "*.pltzip");
        }

        /// <summary>
        /// With onlyPublic set, a folder is listed only when the marker file named by
        /// RegPaths.HiddenCategoryFileName exists inside it. Names are upper-cased, so a folder
        /// "Roads" is returned as "ROADS".
        /// </summary>
        public string[] GetPltCategories(bool onlyPublic)
        {
            string[] dirs = System.IO.Directory.GetDirectories(PlanshPath);
            List<string> lst = new List<string>();
            for (int i = 0; i < dirs.Length; i++)
            {
                string cat = dirs[i];

                if (onlyPublic)
                {
                    string hid = Path.Combine(cat, Brideno.RegPaths.HiddenCategoryFileName);
                    if (!File.Exists(hid))
                        continue;
                }
                lst.Add(new DirectoryInfo(cat).Name.ToUpper());
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Builds a downloadable archive for one package. The steps are: resolve the package inside
        /// PlanshPath, export it into a fresh work folder, add two text files, zip the folder into
        /// PltDownloadLocalPath, and delete the work folder. The return value is the public link
        /// prefix plus the archive file name.
        /// </summary>
        public string MakePltDownLoadLink(string cat, string name)
        {
            string f = CombineWithinBase(PlanshPath, Path.Combine(cat, name + Brideno.RegPaths.PlanshetDownloadExtension));
            // '+' separates category and name in nm below, so it is replaced in the plate name.
            // For example, cat "A" with plate name "x+y" gives "A+x_y".
            string pltName = PltDownloadItemHelper.CreateItem(f, SettingsPath).PlanshetName.Replace('+', '_');

            string nm = (cat + "+" + pltName);

            string path = CombineWithinBase(UpdateServerConfig.Instance.PltDownloadLocalPath, nm);
            // The work folder is recreated empty so that leftovers from an earlier export of the
            // same plate do not end up in the new archive.
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);

            string dest = nm + Brideno.RegPaths.PlanshetDownloadExtension;
            string downFile = CombineWithinBase(UpdateServerConfig.Instance.PltDownloadLocalPath, dest);
            if (File.Exists(downFile))
                File.Delete(downFile);
            Brideno.Export.ExportPlanshet(f, path, false, true, false, SettingsPath);
            // File.Copy without an overwrite flag throws if the export already put a file with
            // this name into the work folder.
            File.Copy(Path.Combine(SettingsPath, "PltInfo.txt"), path + "\\PltInfo.txt");
            File.Copy(Path.Combine(SettingsPath, "PltSetup.txt"), path + "\\PltSetup.txt");
            Zip(path, downFile);
            Directory.Delete(path, true);

            return UpdateServerConfig.Instance.PltDownloadLink + dest;
        }

        /// <summary>
        /// Starts 7z.exe from WorkingPath with its add command, quoting both paths so that spaces
        /// survive. The call blocks until the archiver exits, so the archive is complete before the
        /// caller deletes the source folder.
        /// </summary>
        static void Zip(string source, string dest)
        {
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
            Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = Path.Combine(WorkingPath, "7z.exe");
            p.StartInfo.Arguments = " a " + "\""+dest + "\"" + " " + "\""+source + "\"";
            p.Start();
            p.WaitForExit();
        }

        /// <summary>
        /// Returns false when the mail sender reports failure, and logs the sender's LastException
        /// if it has one. Exceptions thrown while sending are logged and rethrown.
        /// </summary>
        public bool SendActivationMail(string adr, string sub, string msg)
        {
            try
            {
                AddLog("Send Activation Mail" + adr+ "|" + sub+"|" + msg);
                bool res = false;
                MailSender ms = BridenoLicence.GetActivationMail();
                res = ms.SendMail(adr, sub, msg, new string[0]);
                if (!res)
                {
                    AddLog("Ошибка отправки SendMail");
                    if (ms.LastException != null)
                        AddLog(ms.LastException.ToString());
                }
                return res;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }
        /// <summary>
        /// Appends one tab-separated line to a file per day, named year-MM-dd.log. Month and day
        /// are zero-padded, so month 3 and day 5 become "03" and "05". Any failure, such as a
        /// locked file, is swallowed so that logging never breaks the calling method.
        /// </summary>
        public static void AddLog(string log)
        {
            try
            {
                string p = Path.Combine(WorkingPath, "Log");
                if (!Directory.Exists(p))
                    Directory.CreateDirectory(p);
                DateTime dt = DateTime.Now;
                File.AppendAllText(Path.Combine(p, dt.Year + "-" + dt.Month.ToString("00") + "-" + dt.Day.ToString("00") + ".log"), Brideno.StringExtentions.GetDateString(false) + "\t" + log + "\r\n");
            }
            catch { }

        }

        /// <summary>
        /// Only writes a log line. The call succeeds whenever the service is reachable, which is
        /// what a client probing the connection needs.
        /// </summary>
        public void CheckConnection()
        {
            AddLog("CheckConnection");
        }

        /// <summary>
        /// CoreUpdateVersion is read twice here, once for the log line and once for the return
        /// value, and each read unpacks the archive again.
        /// </summary>
        public System.DateTime GetCoreUpdateVersion()
        {
            AddLog("GetCoreUpdateVersion " + CoreUpdateVersion.ToString());
            return CoreUpdateVersion;
        }

        public System.DateTime GetCoreUpdateVersion31()
        {
            AddLog("GetCoreUpdateVersion " + CoreUpdateVersion.ToString());
            return CoreUpdateVersion31;
        }

        /// <summary>
        /// Each read of HorizFirmwareVersion rescans the firmware folder; zero means that no
        /// firmware file was found.
        /// </summary>
        public decimal GetHorizFirmwareVersion()
        {
            AddLog("GetHorizFirmwareVersion " + HorizFirmwareVersion.ToString());
            return HorizFirmwareVersion;
        }

        public decimal GetHorizFirmwareVersion150()
        {
            AddLog("GetHorizFirmwareVersion " + HorizFirmwareVersion.ToString());
            return HorizFirmwareVersion150;
        }

        #region Licence
        /// <summary>
        /// Created on the first licence call and then reused for the life of this instance.
        /// </summary>
        MongoDb.BridenoLicenceMongoProvider _MongoProvider;
        MongoDb.BridenoLicenceMongoProvider MongoProvider
        {
            get
            {
                if (_MongoProvider == null)
                    _MongoProvider = new MongoDb.BridenoLicenceMongoProvider();
                return _MongoProvider;
            }
        }

        /// <summary>
        /// Builds and signs a free licence for the given PC id, with "unconfirmed" contact fields
        /// and a fixed phone value. The licence is only returned; nothing here stores it through
        /// MongoProvider.
        /// </summary>
        public BridenoLicence CreateFreeGeoEditorLicence(string id)
        {
            BridenoLicence lic = new BridenoLicence();
            lic.ProductName = "GeoEditorFree";
            lic.PCID = id;
            lic.Organization = "unconfirmed";
            lic.ContactName = "unconfirmed";
            lic.Email = "unconfirmed";
            lic.Phone = "+70000000000";
            DigitalSigning ds = new DigitalSigning();
            ds.MasterKey = "<MASTER_KEY>";
            lic.Sing(ds);
            return lic;
        }
        /// <summary>
        /// The licence methods below forward to MongoProvider. Each logs the call, and on failure
        /// logs and rethrows the exception.
        /// </summary>
        public BridenoLicence[] GetLicences()
        {
            BridenoLicence[] s = null;
            try
            {
                AddLog("GetLicences");
                s = MongoProvider.GetLicences();

            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return s;
        }
        public bool DeleteLicence(string id)
        {
            bool s = false;
            try
            {
                AddLog("DeleteLicence " + id);
                s = MongoProvider.DeleteLicence(id);
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return s;
        }

        public bool HasLicence(string id)
        {
            bool b = false;
            try
            {
                AddLog("HasLicence " + id);

                b = MongoProvider.HasLicence(id);
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return b;
        }

        /// <summary>
        /// Returns true whenever the provider call does not throw; an exception skips the return
        /// and reaches the caller.
        /// </summary>
        public bool AddLicence(BridenoLicence l)
        {
            bool b = false;
            try
            {
                AddLog("AddLicence " + l);
                b = true;
                MongoProvider.AddLicence(l);

            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return b;
        }

        public BridenoLicence GetLicence(string id)
        {
            BridenoLicence l = null;
            try
            {
                AddLog("GetLicence " + id);

                l = MongoProvider.GetLicence(id);
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return l;
        }


        #endregion

        /// <summary>
        /// Pass holds entries of the form "user:pass" separated by ';'. The candidate string is
        /// built from the trimmed, lower-cased user and the trimmed password, and the comparison is
        /// case-sensitive. For example, user " Admin " with pass "x" matches the entry "admin:x".
        /// An empty Pass has no entries, so the method returns false. A null user or pass throws,
        /// and the exception is logged and rethrown.
        /// </summary>
        public bool CheckPass(string user, string pass)
        {
            bool res = false;
            try
            {
                AddLog("CheckPass " + user);
                string[] ss = Pass.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                res = true;

                for (int i = 0; i < ss.Length; i++)
                {
                    string curp = ss[i];
                    if (String.Compare((user.Trim().ToLower() + ":" + pass.Trim()), curp) == 0)
                        return true;
                }
                res = false;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
            return res;
        }
        /// <summary>
        /// Deserializes a DeviceConstants document from the bytes and merges its curves into
        /// settings\&lt;name&gt;.pltxml under SettingsPath. The merge starts from the existing file
        /// when there is one, or from a new collection otherwise. Each curve is stored under the
        /// device Number, DeviceLength and Date, and the collection is then saved. A name that
        /// resolves outside the settings folder throws UnauthorizedAccessException.
        /// </summary>
        public void LoadConsts(string name, byte[] dcXmlData)
        {
            try
            {
                AddLog("LoadConsts " + name);

                Brideno.Registration.DeviceConstants xml = new System.Xml.Serialization.XmlSerializer(typeof(Brideno.Registration.DeviceConstants)).Deserialize(new MemoryStream(dcXmlData)) as Brideno.Registration.DeviceConstants;
                if (xml == null)
                    throw new Exception("DeviceConstants data is empty");

                string fileName = CombineWithinBase(Path.Combine(SettingsPath, "settings\\"), name + ".pltxml");

                Brideno.Registration.ConstantsCollection consts = new Brideno.Registration.ConstantsCollection();
                consts.FileName = fileName;

                if (File.Exists(fileName))
                    consts = Brideno.Registration.ConstantsCollection.FromFile(fileName);

                foreach (Brideno.Registration.CurveConstants cc in xml.Collection)
                {
                    consts.SetCurveConstants(xml.Number, cc, xml.DeviceLength, xml.Date);
                }
                consts.Save();
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }

        }

        #region Full Cache Load

        /// <summary>
        /// Default chunk size in bytes for LoadPart. It is public and static, so changing it
        /// affects every later chunk read.
        /// </summary>
        public static int DownloadBuffer = 4096;


        #region Core Version
        /// <summary>
        /// Unpacks the v30 core archive into CachePath on every read. The version is the last write
        /// time of tempCoreUpdate.tmp as it lands in the cache. If that file is missing, a fixed
        /// early DateTime is returned instead.
        /// </summary>
        public System.DateTime CoreUpdateVersion
        {
            get
            {
                AddLog("CoreUpdateVersion");
                Brideno.Utils.Unzip(GetCoreUpdateFile(CoreUpdateVer.v30), CachePath, WorkingPath);
                string tempFile = Path.Combine(CachePath, "tempCoreUpdate.tmp");
                if (File.Exists(tempFile))
                    return new FileInfo(tempFile).LastWriteTime;

                AddLog("The File Exists " + CachePath + "|" + tempFile);
                return new DateTime(2000, 1, 1);
            }
        }

        /// <summary>
        /// Same scheme as CoreUpdateVersion, but reads the v31 archive and tempCoreUpdate31.tmp.
        /// </summary>
        public System.DateTime CoreUpdateVersion31
        {
            get
            {
                AddLog("Try Unzip31");
                Brideno.Utils.Unzip(GetCoreUpdateFile(CoreUpdateVer.v31), CachePath, WorkingPath);
                string tempFile = Path.Combine(CachePath, "tempCoreUpdate31.tmp");
                if (File.Exists(tempFile))
                    return new FileInfo(tempFile).LastWriteTime;

                AddLog("The File Exists " + CachePath + "|" + tempFile);
                return new DateTime(2000, 1, 1);
            }
        }

        #endregion

        #region Horiz Updates



        /// <summary>
        /// Returns null when the firmware folder is missing or no file matches. Otherwise it parses
        /// a version from each matching file name and returns the file with the highest version.
        /// The 150 name pattern is used for parsing only when it is the pattern searched; otherwise
        /// the general pattern is used. For example, names parsing to 3.1 and 3.4 yield the 3.4
        /// file.
        /// </summary>
        private string GetHorizFirmwareFile(string patern = "REG_AMK*.hex")
        {

            if (!Directory.Exists(HorizFirmwarePath))
                return null;
            string[] f = Directory.GetFiles(HorizFirmwarePath, patern, SearchOption.TopDirectoryOnly);
            if (f.Length == 0)
                return null;

            string verPattern = patern == RegPaths.HorizFirmwareFile150Pattern ? RegPaths.HorizFirmwareFile150Pattern : RegPaths.HorizFirmwareFilePattern;
            f = f.OrderByDescending(x => Brideno.HorizRegistrator.ExtractFirmwareVerFromFile(Path.GetFileNameWithoutExtension(x), verPattern)).ToArray();
            return f[0];
        }

        /// <summary>
        /// Inserts one row through a LINQ to SQL DataContext, storing versions and serial number as
        /// strings with the server's local time. SubmitChanges runs before the context is disposed,
        /// which is what writes the row.
        /// </summary>
        private void AddHorizFirmwareLOG(decimal curentVer, decimal newVer, int regSn, string cid)
        {

            HorizFirmwareUpdateLOG info;
            using (System.Data.Linq.DataContext dc = new System.Data.Linq.DataContext(UpdateServerConfig.Instance.DbConnectionString))
            {
                System.Data.Linq.Table<HorizFirmwareUpdateLOG> db = dc.GetTable<HorizFirmwareUpdateLOG>();
                info = new HorizFirmwareUpdateLOG();
                info.OldVer = curentVer.ToString();
                info.NewVer = newVer.ToString();
                info.SN = regSn.ToString();
                info.CID = cid;
                info.Date = DateTime.Now;
                db.InsertOnSubmit(info);
                dc.SubmitChanges();
            }
        }

        #region Update Stats
        public void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid)
        {
            AddHorizFirmwareLOG(oldVer, newVer, regSn, cid);
        }

        #endregion

        /// <summary>
        /// Each call copies the newest firmware file into a new cache slot. The returned info
        /// carries that slot number and the file name in Description, and the client downloads the
        /// copy through LoadPart. Null means no firmware file exists.
        /// </summary>
        public Brideno.Registration.Data.DownloadCacheInfo GetHorizFirmware(decimal curVer, int regSn, string cid)
        {
            AddLog("GetHorizFirmware");
            try
            {
                string fileName = GetHorizFirmwareFile();
                if (fileName == null)
                    return null;

                byte[] binFile = File.ReadAllBytes(fileName);
                DownloadCacheInfo r = MakeCacheLink(binFile);
                r.Description = Path.GetFileName(fileName);
                return r;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }

        public Brideno.Registration.Data.DownloadCacheInfo GetHorizFirmware150(decimal curVer, int regSn, string cid)
        {
            AddLog("GetHorizFirmware");
            try
            {
                string fileName = GetHorizFirmwareFile(RegPaths.HorizFirmwareFile150Pattern);
                if (fileName == null)
                    return null;

                byte[] binFile = File.ReadAllBytes(fileName);
                DownloadCacheInfo r = MakeCacheLink(binFile);
                r.Description = Path.GetFileName(fileName);
                return r;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }


        /// <summary>
        /// Parses the version from the newest file's name with the general pattern; 0 means no file
        /// was found.
        /// </summary>
        public decimal HorizFirmwareVersion
        {
            get
            {
                string path = GetHorizFirmwareFile();
                if (path == null)
                    return 0;
                return Brideno.HorizRegistrator.ExtractFirmwareVerFromFile(Path.GetFileNameWithoutExtension(path), RegPaths.HorizFirmwareFilePattern);
            }

        }

        public decimal HorizFirmwareVersion150
        {
            get
            {
                string path = GetHorizFirmwareFile(RegPaths.HorizFirmwareFile150Pattern);
                if (path == null)
                    return 0;
                return Brideno.HorizRegistrator.ExtractFirmwareVerFromFile(Path.GetFileNameWithoutExtension(path), RegPaths.HorizFirmwareFile150Pattern);
            }
        }


        #endregion

        
        /// <summary>
        /// No copy is made here. IsCoreUpdate tells LoadPart2 to read straight from the core update
        /// file, and Size lets the client work out how many chunks to request. Null means the file
        /// is missing.
        /// </summary>
        public Brideno.Registration.Data.DownloadCacheInfo GetCoreUpdate()
        {
            AddLog("GetCoreUpdate");
            try
            {
                if (!File.Exists(GetCoreUpdateFile(CoreUpdateVer.v30)))
                    return null;
                int fs = (int)new FileInfo(GetCoreUpdateFile(CoreUpdateVer.v30)).Length;
                DownloadCacheInfo r = new DownloadCacheInfo();
                r.IsCoreUpdate = true;
                r.Size = fs;
                return r;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }

        public Brideno.Registration.Data.DownloadCacheInfo GetCoreUpdate31() 
        {
            AddLog("GetCoreUpdate");
            try
            {
                if (!File.Exists(GetCoreUpdateFile(CoreUpdateVer.v31)))
                    return null;
                int fs = (int)new FileInfo(GetCoreUpdateFile(CoreUpdateVer.v31)).Length;
                DownloadCacheInfo r = new DownloadCacheInfo();
                r.IsCoreUpdate = true;
                r.Size = fs;
                // LoadPart2 selects the v31 file by this exact Description. Without it, chunks for
                // this info would be read from the v30 file.
                r.Description = "CoreUpdate31";
                return r;

            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }

        }
        /// <summary>
        /// Lists packages in categories that contain the marker file, the same filter
        /// GetPltCategories(true) applies. Each entry is "category\name" without extension, so
        /// ...\Roads\Bridge.pltzip becomes "Roads\Bridge". The serialized list is wrapped as the
        /// single zip entry "List.sysr" and returned as bytes.
        /// </summary>
        public byte[] GetPlanshetList()
        {
            try
            {
                AddLog("GetPlanshetList");
                string[] dirs = Directory.GetDirectories(Path.Combine(SettingsPath, RegPaths.PlanshetFileName));
                List<string> lst = new List<string>();
                for (int i = 0; i < dirs.Length; i++)
                {
                    string cat = dirs[i];

                    string hid = Path.Combine(cat, Brideno.RegPaths.HiddenCategoryFileName);
                    if (!File.Exists(hid))
                        continue;


                    string[] ff = GetPlanshFiles(cat);
                    for (int j = 0; j < ff.Length; j++)
                    {
                        string str = ff[j];
                        lst.Add(Path.Combine(Path.GetFileName(Path.GetDirectoryName(str)), Path.GetFileNameWithoutExtension(str)));
                    }


                }
                PlanshetList l = new PlanshetList();
                l.List = lst;
                MemoryStream m = new MemoryStream();
                l.Save(m);

                MemoryStream ms = new MemoryStream();
                using (ZipOutputStream zos = new ZipOutputStream(ms))
                {
                    ZipEntry ze = new ZipEntry("List.sysr");
                    zos.PutNextEntry(ze);
                    byte[] data = m.ToArray();
                    
                    zos.Write(data, 0, data.Length);
                    // Finish writes the zip central directory. ms.ToArray still works after the
                    // zip stream closes ms, because MemoryStream.ToArray is valid on a closed
                    // stream.
                    zos.Finish();
                }
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }

        #region Cache Download
        /// <summary>
        /// Reads up to size bytes starting at byte offset pos of a file under SettingsPath. Near
        /// the end of the file fewer bytes come back, and past the end an empty array. A null
        /// SettingsPath is only logged; the call continues and the path combination then throws.
        /// </summary>
        public byte[] LoadFile(string name, int pos, int size)
        {
            byte[] res = null;
            try
            {
                if (SettingsPath == null)
                {
                    AddLog("LoadFile null " + name + " | " + WorkingPath);
                }
            
                using (FileStream fileSource = File.OpenRead(CombineWithinBase(SettingsPath, name)))
                {
                    fileSource.Position = pos;
                    res = new BinaryReader(fileSource).ReadBytes(size);
                }

                return res;

            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Resolves name against basePath and throws unless the full path starts with the base
        /// folder plus a trailing separator; case is ignored. The separator matters: with base
        /// C:\set, "..\settings2\a" resolves to C:\settings2\a, which would pass a bare "C:\set"
        /// prefix check but fails against "C:\set\". A rooted name replaces the base in
        /// Path.Combine and is rejected unless it lies under the base. An empty base means the
        /// current directory.
        /// </summary>
        private static string CombineWithinBase(string basePath, string name)
        {
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            string root = Path.GetFullPath(basePath.Length == 0 ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("The requested file is outside of the settings folder: " + name);
            return fullPath;
        }

        public byte[] LoadPart(DownloadCacheInfo info, int part)
        {
            return LoadPart2(info, part, DownloadBuffer);
        }

        /// <summary>
        /// The file is chosen in this order: a non-null FileName under SettingsPath wins; otherwise
        /// IsCoreUpdate picks the core file, v31 when Description is "CoreUpdate31"; otherwise the
        /// cache slot named by Name is used. part is a byte offset, not a chunk index.
        /// </summary>
        public byte[] LoadPart2(DownloadCacheInfo info, int part, int bufferSize)
        {
            try
            {
                string coreFile = GetCoreUpdateFile(info.Description == "CoreUpdate31" ? CoreUpdateVer.v31 : CoreUpdateVer.v30);
                string fileName = info.IsCoreUpdate ? coreFile : GetCacheFileName(info.Name);
                if (info.FileName != null)
                    fileName = CombineWithinBase(SettingsPath, info.FileName);

                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    fs.Position = part;
                    // For example, a 10,000-byte file read with part 8192 and buffer 4096 returns
                    // 1,808 bytes. An offset equal to the length returns an empty array. A larger
                    // offset makes len negative, so ReadBytes throws, and the exception is logged
                    // and rethrown.
                    long len = Math.Min(fs.Length - fs.Position, (long)bufferSize);
                    return new BinaryReader(fs).ReadBytes((int)len);
                }
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }

        #endregion

        #region Load from Cache

        /// <summary>
        /// Writes data to the lowest-numbered free slot in CachePath, scanning upward from 0, and
        /// returns that number with the data size. For example, with slots 0, 1 and 2 present the
        /// data goes to slot 3. Nothing in this class deletes slot files, so every call adds one.
        /// The outer loop always runs exactly once.
        /// </summary>
        public DownloadCacheInfo MakeCacheLink(byte[] data)
        {
            AddLog("MakeCacheLink ");
            try
            {
                int i = 0;



                DownloadCacheInfo res = null;
                while (true)
                {
                    while (File.Exists(Path.Combine(CachePath, i.ToString())))
                    {
                        i++;
                        continue;
                    }
                    File.WriteAllBytes(Path.Combine(CachePath, i.ToString()), data);
                    res = new DownloadCacheInfo();
                    res.Name = i;
                    res.Size = data.Length;
                    break;
                }
                return res;
            }
            catch(Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }
        #endregion

        #region Settings
        public bool HasSettings(string category, string name)
        {
            AddLog("HasSettings " + category + "|" + name);
            try
            {
                return File.Exists(GetFullPltFileName(category, name));
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }
        /// <summary>
        /// The category is appended directly to RegPaths.PlanshetFileName, and a backslash goes
        /// before name. The result must resolve inside SettingsPath or CombineWithinBase throws.
        /// </summary>
        string GetFullPltFileName(string category, string name)
        {
            return CombineWithinBase(SettingsPath, RegPaths.PlanshetFileName + category + "\\" + name + RegPaths.PlanshetDownloadExtension);
        }
        /// <summary>
        /// Slot names are integers produced by MakeCacheLink, so the name cannot leave CachePath.
        /// </summary>
        string GetCacheFileName(int name)
        {
            return Path.Combine(CachePath, name.ToString());
        }


        public string GetSettingsWebLink(string category, string name)
        {
            return MakePltDownLoadLink(category, name);
        }

        /// <summary>
        /// The plate is loaded to learn its internal Name, then exported into WorkingPath under
        /// ExportedPlanshet, the category and the name; that folder is kept after the call. The
        /// export file is p.Name plus the download extension. If the export does not produce it,
        /// null is returned; otherwise its bytes are copied into a new cache slot.
        /// </summary>
        public Brideno.Registration.Data.DownloadCacheInfo GetSettings(string category, string name)
        {
            AddLog("GetSettings " + category + "|" + name);
            try
            {
                string fn = GetFullPltFileName(category, name);
                Brideno.Registration.Planshet p = Brideno.Registration.Planshet.FromFile(fn);


                string cacheFile = System.IO.Path.Combine(WorkingPath, Brideno.RegPaths.ExportedPlanshet + category + "\\" + name);
                if (!Directory.Exists(cacheFile))
                {
                    Directory.CreateDirectory(cacheFile);
                }
                // The settings root is normalized to end in exactly one backslash. For example,
                // "D:\set\\" becomes "D:\set\".
                Brideno.Export.ExportPlanshet(fn, cacheFile, true, true, false, SettingsPath.Trim(new char[] { '\\' }) + "\\");

                string c = Path.Combine(cacheFile, p.Name + RegPaths.PlanshetDownloadExtension);
                if (!File.Exists(c))
                    return null;
                byte[] buff = File.ReadAllBytes(c);
                DownloadCacheInfo res = MakeCacheLink(buff);
                return res;

            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }

        }

        #endregion

        #region File transfer
        /// <summary>
        /// Returns metadata only. FileName keeps the caller's relative name, so LoadPart2 later
        /// streams the file from SettingsPath, and Hash lets the client verify the assembled
        /// download. Null means the file does not exist.
        /// </summary>
        public DownloadCacheInfo GetFile(string name)
        {
            try
            {
                string fn = CombineWithinBase(SettingsPath, name);
                if (!File.Exists(fn))
                    return null;
                FileInfo fi = new FileInfo(fn);
                DownloadCacheInfo res = new DownloadCacheInfo();
                res.FileName = name;
                res.IsCoreUpdate = false;
                res.Size = (int)fi.Length;
                res.Hash = Utils.ComputeHash(fn);
                return res;
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }
        }
        #endregion
        #endregion


        #region Full Upload


        /// <summary>
        /// Lists every file below path recursively. Each FileName is made relative by cutting the
        /// base path, with trailing backslashes removed, plus one separator. For example, base
        /// "D:\set\" and file "D:\set\a\b.txt" give "a\b.txt". The extension is lower-cased before
        /// it is compared with RegPaths.Log.
        /// </summary>
        public static RegFileInfo[] GetFileList(string path)
        {
            try
            {
                List<RegFileInfo> lst = new List<RegFileInfo>();
                string[] f = System.IO.Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                for (int i = 0; i < f.Length; i++)
                {
                    string n = f[i];
                    if (Path.GetExtension(n).ToLower() == RegPaths.Log)
                        continue; //не синхронизируем файлы логов (не грузим)

                    FileInfo fi = new FileInfo(n);
                    lst.Add(new RegFileInfo() { FileName = n.Substring(path.TrimEnd('\\').Length + 1), ModTime = fi.LastWriteTime, Size = fi.Length });
                }
                return lst.ToArray();
            }
            catch (Exception ex)
            {
                AddLog(ex.ToString());
                throw ex;
            }

        }
        /// <summary>
        /// Gives remote clients the listing of the configured settings folder.
        /// </summary>
        public RegFileInfo[] GetFileList()
        {
            return GetFileList(SettingsPath);
        }
        #endregion
    }
}
