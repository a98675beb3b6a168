/*
 * Connects the client to an update server and uses that connection to download firmware, core
 * program files, device settings and constants, to upload constants, and to manage licences. A
 * checker proxy is built over either .NET Remoting or WCF, chosen by
 * Reg3Config.Instance.UpdateBindingType, and its connection is checked before use. Large payloads
 * come down in fixed-size chunks through ReadData, and zip archives are unpacked in place by
 * SaveToZipResult. The public update methods open the shared Progress window, report failures in
 * message boxes instead of rethrowing, and close the window only when their own Progress.Show call
 * returned true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Brideno.UpdateService;
using Brideno.Registration.Data;
using Brideno.Registration;
using Brideno;
using System.IO;

namespace Brideno.UpdateService
{
    public class UpdateLoader
    {
        /// <summary>
        /// Server host used to build every checker URL; it is set by the constructor and read on
        /// each call, so changing Adress affects the next checker created.
        /// </summary>
        private string address;
        public string Adress{get { return address; }set { address = value; }}
        /// <summary>
        /// Parent window for the message boxes shown by the update methods.
        /// </summary>
        private System.Windows.Forms.Form owner;
        public System.Windows.Forms.Form Owner {  get { return owner; } set { owner  = value; } }

        public static string BridenoServerAdress = "updates.example";

        public UpdateLoader(string adr) { Adress = adr; }
        

        /// <summary>
        /// Synchronous wrapper for callers that cannot await. Connection failures surface from
        /// Result as an AggregateException, and the progress window is closed in finally either
        /// way.
        /// </summary>
        private IUpdateChecker CreateChecker(bool logger = true)
        {
            IUpdateChecker checker = null;
            bool showThis = Progress.Show("Connecting ...", false);
            try
            {
                // Task.Run lets CreateCheckerAsync resume on pool threads, so blocking on Result
                // here does not wait on the caller's synchronization context.
                checker = Task.Run(() => CreateCheckerAsync()).Result;
            }
            finally
            {
                if (showThis)
                    Progress.Close();
            }
            return checker;
        }

        private async Task<IUpdateChecker> CreateCheckerAsync()
        {
            IUpdateChecker checker = null;
            await Task.Run(() =>
            {
                // The binding type chooses the proxy kind; any value other than Binary or Wcf
                // throws before a connection is attempted.
                if (Reg3Config.Instance.UpdateBindingType == UpdateBindingType.Binary)
                    checker = CreateCheckerRemoting(Adress);
                else if (Reg3Config.Instance.UpdateBindingType == UpdateBindingType.Wcf)
                    checker = CreateCheckerWcf(Adress);
                else throw new System.Exception(Reg3Config.Instance.UpdateBindingType + " : сервер не настроен для этого типа обновления");
            });
            // CheckConnection is called on the new proxy, so an unreachable server fails here and
            // not in a later call.
            await Task.Run(() => checker.CheckConnection());
            return checker;
        }
        public static IUpdateChecker CreateCheckerRemoting(string adress)
        {            
            // Builds a Remoting proxy from the host, a fixed port and the "/Updater" path;
            // GetObject makes no network call, so nothing is contacted until a method is invoked.
            IUpdateChecker checker = (IUpdateChecker)Activator.GetObject(typeof(IUpdateChecker),
               "http://" + adress + ":" + 15185 +"/Updater");                
            return checker;
        }
        /// <summary>
        /// Creates a new ChannelFactory and channel on each call, with the binding from
        /// GetWcfBinding and the "/UpdateServer" endpoint on the given host.
        /// </summary>
        public static IUpdateChecker CreateCheckerWcf(string adress)
        {
            BasicHttpBinding binding = GetWcfBinding();
            EndpointAddress address = new EndpointAddress(GetWcfUri(adress));
            ChannelFactory<IUpdateChecker> factory = new ChannelFactory<IUpdateChecker>(binding, address);            
            return factory.CreateChannel();
        }
        public static Uri GetWcfUri(string adr)
        {
            return new Uri(@"http://" + adr + "/UpdateServer");
        }
        public static BasicHttpBinding GetWcfBinding()
        {

            // 104857600 is 100 × 1024 × 1024 bytes, the largest reply message this binding
            // accepts.
            BasicHttpBinding binding = new BasicHttpBinding()
            {
                MaxReceivedMessageSize = 104857600
            };
            // 1048576 is 1024 × 1024, the largest array the XML reader will accept within a
            // message.
            binding.ReaderQuotas = new XmlDictionaryReaderQuotas { MaxArrayLength = 1048576 };
            // Security mode None matches the plain http URI built by GetWcfUri.
            binding.Security.Mode = BasicHttpSecurityMode.None;
            binding.UseDefaultWebProxy = true;          
            return binding;
        }

        /// <summary>
        /// Runs HasSettings on a pool thread so the awaiting caller is not blocked during the
        /// server round trip.
        /// </summary>
        private async Task<bool> CheckExist(IUpdateChecker checker, string category, string name)
        {
            bool hasSettings = false;
            await Task.Run(() =>
            {
                hasSettings = checker.HasSettings(category, name);
            });
            return hasSettings;
        }

        /// <summary>
        /// Downloads info.Size bytes in chunks through LoadPart2 and returns them as one array,
        /// updating the progress bar after each chunk. Chunk size grows with the total: 4096 bytes
        /// by default, 16384 above 128 KB and 65536 above 1 MB.
        /// </summary>
        public static byte[] ReadData(DownloadCacheInfo info, IUpdateChecker checker)
        {
            int size = info.Size;
            int offset = 0;
            byte[] data;
            int attempts = 0;
            byte[] result = null;
            bool showThis = Progress.Show("Loading firmware ...", false);
            try
            {
                // Buffer size comes from the server's Size, so a chunk reply longer than expected
                // cannot grow the result.
                byte[] preres = new byte[size];
                int cnt = 4096;
                if (size > 1024 * 128) cnt = 16384;
                if (size > 1024 * 1024) cnt = 65536;
                while (offset < size)
                {
                    // Cancelling from the progress window ends the download with an exception, so
                    // the caller receives no partial data.
                    if (Progress.Canceling) throw new Exception("");
                    data = checker.LoadPart2(info, offset, cnt);
                    // Copies each chunk byte by byte, dropping any byte past the buffer end. For
                    // example, with size 200000 the chunk is 16384, requests start at offsets 0
                    // through 196608 (13 calls), and only 3392 bytes of the last reply are kept.
                    for (attempts = 0; attempts < data.Length; attempts++)
                    {
                        if (offset + attempts < preres.Length)
                            preres[offset + attempts] = data[attempts];
                    }
                    Progress.SetValue(offset, size);
                    Progress.SetInfoText("Loading firmware ... " + offset/1024 + " Kb/" + size/1024 + " Kb");
                    // Offset advances by the requested chunk size, not by the length returned.
                    offset = offset + cnt;
                }
                result = preres;
            }
            finally
            {
                if (showThis)
                    Progress.Close();
            }
            return result;
        }
        /// <summary>
        /// Writes the archive as res.zip in the target folder, extracts it there, then deletes it;
        /// if Unzip throws, the delete is skipped and res.zip stays behind.
        /// </summary>
        private void SaveToZipResult(byte[] b, string path)
        {
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
            string resPath = System.IO.Path.Combine(path, "res.zip");
            System.IO.File.WriteAllBytes(resPath, b);
            Brideno.Utils.Unzip(resPath, path);
            System.IO.File.Delete(resPath);
        }

        /// <summary>
        /// Reads the latest version into newVer, asks the server for the download matching the
        /// current version, serial number and cid, reads it through ReadData, and writes it to the
        /// temp folder. The returned path takes its file name from currentUpdate.Description, so a
        /// file of the same name is overwritten.
        /// </summary>
        public string GetHorizFirmware(decimal curentVer, int regSn, string cid, out decimal newVer)
        {
            var checker = CreateChecker();
            newVer = checker.GetHorizFirmwareVersion();
            DownloadCacheInfo currentUpdate = checker.GetHorizFirmware(curentVer, regSn, cid);
            var firmware = ReadData(currentUpdate, checker);
            var firmFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(currentUpdate.Description));
            File.WriteAllBytes(firmFile, firmware);
            return firmFile;
        }
        /// <summary>
        /// Same steps as GetHorizFirmware, using the server's 150 variants for both the version and
        /// the download.
        /// </summary>
        public string GetHorizFirmware150(decimal curentVer, int regSn, string cid, out decimal newVer)
        {
            var checker = CreateChecker();
            newVer = checker.GetHorizFirmwareVersion150();
            DownloadCacheInfo currentUpdate = checker.GetHorizFirmware150(curentVer, regSn, cid);
            var firmware = ReadData(currentUpdate, checker);
            var firmFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(currentUpdate.Description));
            File.WriteAllBytes(firmFile, firmware);
            return firmFile;
        }
        /// <summary>
        /// Checks whether the server's core update is newer than the local config.xml and, if it
        /// is, downloads and unpacks core.zip into the CoreUpdate folder. Errors are shown to the
        /// user and not rethrown.
        /// </summary>
        public async Task UpdateCoreAsync()
        {
            string message = "";
            bool showThis = false;
            byte[] archive = null;
            try
            {
                showThis = Progress.Show("Проверка обновления ...", false);
                Progress.SetMode(true);
                IUpdateChecker checker = await CreateCheckerAsync();
                string updatePath = RegPaths.App + "\\CoreUpdate";
                string versionFile = RegPaths.App + "\\config.xml";
                // Without config.xml there is no local date to compare, so the method returns
                // quietly after closing its progress window.
                if (!File.Exists(versionFile))
                {
                    if (showThis)
                        Progress.Close();
                    return;
                }
                // The local version is the last write time of config.xml, compared against the
                // DateTime the server returns.
                DateTime currUpdate = new FileInfo(versionFile).LastWriteTime;
                Progress.SetCaption("Проверка версии ...");
                DateTime serverUpdate = await Task.Run(() => checker.GetCoreUpdateVersion31());
                Progress.SetMode(false);
                if (serverUpdate <= currUpdate)
                {
                    message = "Обновление не требуется.";
                    if (showThis)
                        Progress.Close();
                    MessageBox.Show(Owner, message, "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Progress.SetCaption("Loading firmware ...");
                // The archive comes from a fixed web address, not through the checker; the checker
                // is used here only for the version check.
                archive = Utils.DownloadDataFromWeb("https://updates.example/" + "core.zip");
                Directory.CreateDirectory(updatePath);
                SaveToZipResult(archive, updatePath);
                string newPath = Path.Combine(updatePath, "New");
                string currentPath = Path.Combine(updatePath, "Current");
                // When the archive holds a New folder it replaces Current entirely; deleting
                // Current first is needed because Directory.Move fails if the target exists.
                if (Directory.Exists(newPath))
                {
                    if (Directory.Exists(currentPath))
                        Directory.Delete(currentPath, true);
                    Directory.Move(newPath, currentPath);
                }
                if (showThis)
                    Progress.Close();
                message = "Обновление загружено. Перезапустите программу.";
                MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                if (showThis)
                    Progress.Close();
                message = "Ошибка обновления: " + exc.Message;
                MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Prefers a web link from the server and downloads through it; if fetching the link throws
        /// or returns null, it falls back to chunked ReadData over the checker. Errors from the
        /// link request are swallowed so the fallback can run.
        /// </summary>
        private async Task<byte[]> LoadSettingsDataAsync(IUpdateChecker checker, string category, string name)
        {
            string link = null;
            try
            {
                Progress.SetCaption("Загрузка настроек ...");
                Progress.SetMode(true);
                link = await Task.Run(() => checker.GetSettingsWebLink(category, name));
            }
            catch
            {
            }
            finally
            {
                // Indeterminate mode is turned off in finally so ReadData's progress bar shows
                // real values even after a failed link request.
                Progress.SetMode(false);
            }
            if (link != null)
                return Utils.DownloadDataFromWeb(link);
            Progress.SetCaption("Загрузка настроек ...");
            return ReadData(checker.GetSettings(category, name), checker);
        }

        /// <summary>
        /// Unpacks and imports the settings archive, then closes the progress window whether or not
        /// this code opened it. Files that Export.ImportSettings reports as not imported are copied
        /// aside and a warning replaces the success message.
        /// </summary>
        private void ImportLoadedSettings(byte[] data, string path, string message)
        {
            SaveToZipResult(data, path);
            string[] notImported = Export.ImportSettings(path, false);
            bool hasNotImported = false;
            if (notImported != null && notImported.Length != 0)
            {
                SaveNotImportedFiles(notImported, path);
                hasNotImported = true;
            }
            Progress.Close();
            if (hasNotImported)
                MessageBox.Show(Owner, "Часть настроек не была импортирована. Эти файлы сохранены в отдельной папке.", "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Copies each file into NotImported under its path relative to sourcePath, which requires
        /// each entry to start with sourcePath. File.Copy does not overwrite, so a file already in
        /// the backup folder makes this throw.
        /// </summary>
        private void SaveNotImportedFiles(string[] files, string sourcePath)
        {
            string backupPath = RegPaths.App + "\\NotImported";
            Directory.CreateDirectory(backupPath);
            foreach (string file in files)
            {
                string relativeName = file.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(backupPath, relativeName)));
                File.Copy(file, Path.Combine(backupPath, relativeName));
            }
            // config.xml is copied into the backup folder only the first time, so later runs keep
            // the first copy.
            if (!File.Exists(backupPath + "\\config.xml"))
                File.Copy(RegPaths.App + "\\config.xml", backupPath + "\\config.xml");
        }

        /// <summary>
        /// Checks the credentials, then serializes each DeviceConstants to XML and sends it with
        /// its dictionary key as the name. Progress counts across all lists, so with lists of 3 and
        /// 2 items the bar runs 0 through 4 of 5.
        /// </summary>
        public async Task LoadConstantsToServerAsync(string user, string pass, Dictionary<string, List<DeviceConstants>> dcCol)
        {
            // The checker is created before the progress window opens, so a connection failure
            // propagates without showing it.
            IUpdateChecker checker = await CreateCheckerAsync();
            bool showThis = Progress.Show("Загрузка констант на сервер ...", false);
            try
            {
                if (!checker.CheckPass(user, pass))
                    throw new Exception("Неверное имя пользователя или пароль");
                XmlSerializer xml = new XmlSerializer(typeof(DeviceConstants));
                int index = 0;
                int count = dcCol.Values.Sum(n => n.Count);
                foreach (string name in dcCol.Keys)
                {
                    foreach (DeviceConstants dc in dcCol[name])
                    {
                        Progress.SetValue(index++, count);
                        await Task.Run(() =>
                        {
                            // One serializer instance is reused; each item gets its own stream,
                            // and the send runs on a pool thread.
                            MemoryStream stream = new MemoryStream();
                            xml.Serialize(stream, dc);
                            checker.LoadConsts(name, stream.ToArray());
                        });
                    }
                }
            }
            finally
            {
                if (showThis)
                    Progress.Close();
            }
        }

        /// <summary>
        /// Fetches the server settings for the plan's category and name, unpacks them under
        /// Downloads and imports them through the three-argument ImportSettings overload. Errors go
        /// to a message box.
        /// </summary>
        public async Task UpdaeteConstantsAsync(Planshet plt)
        {
            string message = "";
            bool showThis = false;
            try
            {
                try
                {
                    showThis = Progress.Show("Обновление констант", false);
                    Progress.SetMode(true);
                    // Category is the name of the folder holding plt.FileName; for "…\Cat\x.plt"
                    // it is "Cat".
                    string category = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                    string name = plt.Name;
                    IUpdateChecker checker = await CreateCheckerAsync();
                    if (!await CheckExist(checker, category, name))
                    {
                        message = "Настройки " + name.ToUpper() + " не найдены на сервере.";
                        throw new Exception(message);
                    }
                    Progress.SetMode(false);
                    byte[] data = await LoadSettingsDataAsync(checker, category, name);
                    string path = string.Concat(RegPaths.App, "\\Downloads\\", category, "\\", name, "\\");
                    SaveToZipResult(data, path);
                    Export.ImportSettings(path, false, true);
                    if (showThis)
                        Progress.Close();
                    message = "Константы " + name + " обновлены.";
                    MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exc)
                {
                    if (showThis)
                        Progress.Close();
                    message = "Ошибка обновления констант: " + exc.Message;
                    MessageBox.Show(Owner, message, "Обновление констант", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            finally
            {
                // The outer finally also runs after the inner catch, so Close can be called a
                // second time on the error path.
                if (showThis)
                    Progress.Close();
            }
        }

        /// <summary>
        /// Returns true only when the server has the settings, the user agrees, the current
        /// settings are backed up and the download is imported; each other path returns false.
        /// </summary>
        public async Task<bool> UpdateSettingsAsync(Planshet plt)
        {
            string message = "";
            bool showThis = false;
            bool result = false;
            try
            {
                string category = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                string name = plt.Name;
                showThis = Progress.Show("Connecting ...", false);
                Progress.SetMode(true);
                IUpdateChecker checker = await CreateCheckerAsync();
                Progress.SetCaption("Проверка настроек на сервере ...");
                bool exist = await CheckExist(checker, category, name);
                Progress.SetMode(false);
                // The connection window closes before the confirmation box; showThis is then
                // reused for the second window opened below.
                if (showThis)
                    Progress.Close();
                if (!exist)
                {
                    message = "Настройки " + name.ToUpper() + " не найдены на сервере.";
                    MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                message = "На сервере найдены настройки " + name.ToUpper() + ". Загрузить их?";
                if (MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
                showThis = Progress.Show("Сохранение текущих настроек ...", false);
                // The backup goes to a folder named by the date string and plan name, written
                // before any download so the current settings stay available if the download or
                // import fails.
                string backupPath = string.Concat(RegPaths.App, "\\Backup\\", StringExtentions.GetDateString(true), "\\", plt.Name, "\\");
                Directory.CreateDirectory(backupPath);
                Export.ExportPlanshet(plt.FileName, backupPath, false, true, false);
                Progress.SetCaption("Обновление");
                byte[] data = await LoadSettingsDataAsync(checker, category, name);
                string path = string.Concat(RegPaths.App, "\\Downloads\\", category, "\\", name, "\\");
                message = "Настройки " + name + " загружены. Прежние настройки сохранены в " + backupPath;
                ImportLoadedSettings(data, path, message);
                result = true;
            }
            catch (Exception exc)
            {
                if (showThis)
                    Progress.Close();
                message = "Ошибка загрузки настроек: " + exc.Message;
                MessageBox.Show(Owner, message, "Обновление", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                if (showThis)
                    Progress.Close();
            }
            return result;
        }

        /// <summary>
        /// The licence methods always use WCF, whatever binding type is configured. HasLicence and
        /// AddLicence skip CheckConnection, so their connection errors come from the call itself.
        /// </summary>
        public bool HasLicence(string id)
        {
            return CreateCheckerWcf(Adress).HasLicence(id);
        }
        public BridenoLicence[] GetLicences()
        {
            var checker = CreateCheckerWcf(Adress);
            checker.CheckConnection();
            return checker.GetLicences();
        }
        public BridenoLicence GetLicence(string id)
        {
            var checker = CreateCheckerWcf(Adress);
            checker.CheckConnection();
            var res= checker.GetLicence(id);
            return res;
        }
        public bool AddLicence(BridenoLicence l)
        {
            return CreateCheckerWcf(Adress).AddLicence(l);
        }
        public bool DeleteLicence(string id)
        {
            var checker = CreateCheckerWcf(Adress);
            checker.CheckConnection();
            return checker.DeleteLicence(id);
        }
        /// <summary>
        /// Goes through CreateChecker, so it follows the configured binding and shows the
        /// connecting window while the proxy is created.
        /// </summary>
        public void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid)
        {
            CreateChecker(true).SaveHorizUpdateStat(oldVer, newVer, regSn, cid);
        }
    }
}
