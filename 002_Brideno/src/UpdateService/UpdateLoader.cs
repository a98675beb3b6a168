/*
 * Downloads update packages, controller firmware and per-tablet settings from an update server,
 * then installs them or stages them on disk. An instance holds a server address. Each operation
 * creates an update-checker client for that address through the global creator and queries it.
 * Data arrives either over HTTP through DownloadWithProgressAsync or as server-side chunks through
 * ReadData. Archives are written as a zip and unpacked by ExtractData, then imported as settings
 * or copied into a CoreUpdate folder, and the user is asked to restart. A shared static Progress
 * window is shown, updated and closed around the long steps, and its Canceling flag stops
 * downloads inside their read loops.
 */
namespace Brideno.UpdateService {
    using Brideno.Registration.Data;
    using Brideno.Registration;
    using Brideno.Standard;
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Security;
    using System.ServiceModel;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Static helpers handle HTTP download, the WCF binding and chunked reads. Instance members
    /// work against the server at Adress, with a fresh checker per call.
    /// </summary>
    public class UpdateLoader
    {
        /// <summary>
        /// Sends progress reports to the shared Progress window. Progress&lt;T&gt; posts each
        /// report to the context captured here, and the async lambda is not awaited by Report, so
        /// SetValueAsync runs fire-and-forget.
        /// </summary>
        public static async Task<byte[]> DownloadWithProgressAsync(string url)
        {
            var pr = new Progress<int>(async (int percent) =>
            {
               await Progress.SetValueAsync(percent);
            });
            return await DownloadWithProgressAsync(url, pr);
        }

        /// <summary>
        /// Streams the body into memory in 8192-byte reads. ResponseHeadersRead makes GetAsync
        /// return once the headers arrive, so the body is read step by step and progress can be
        /// reported along the way. Cancellation through the token or through Progress.Canceling
        /// surfaces as OperationCanceledException. Any other failure is wrapped in an Exception
        /// with a fixed message and the cause as InnerException, which the callers' error texts
        /// append.
        /// </summary>
        public static async Task<byte[]> DownloadWithProgressAsync(string url, IProgress<int> progress = null, CancellationToken cancellationToken = default)
        {
            try
            {
                var httpClient = new HttpClient();
                using var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                // A non-success status throws here and is wrapped by the general catch below.
                response.EnsureSuccessStatusCode();
                
                // Null when the server sends no Content-Length, for example with chunked transfer;
                // the download still completes, but no percent is reported.
                var totalBytes = response.Content.Headers.ContentLength;
                using var stream = await response.Content.ReadAsStreamAsync();
                using var memoryStream = new MemoryStream();
                
                var buffer = new byte[8192];
                long totalRead = 0;
                int bytesRead;

                while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    // Checked again after each read because a read that has already completed does
                    // not observe a later cancellation.
                    cancellationToken.ThrowIfCancellationRequested();
                    // Polling the shared Canceling flag lets the progress window stop a download
                    // that has no token, with the same exception type as token cancellation.
                    if(Progress.Canceling)
                    {
                        throw new OperationCanceledException();
                    }
                    await memoryStream.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                    totalRead += bytesRead;
                    
                    if (progress != null && totalBytes.HasValue)
                    {
                        // The division is done in double, so partial progress is not truncated to
                        // 0. Example: 16384 of 20000 bytes gives 0.8192 * 100 = 81.92, and the
                        // cast gives 81.
                        var percent = (int)((totalRead / (double)totalBytes.Value) * 100);
                        progress.Report(percent);
                    }
                }
                
                return memoryStream.ToArray();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown as is, so callers can tell it apart from the wrapped
                // download errors.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка загрузки файла", ex);
            }
        }

        /// <summary>
        /// Basic HTTP binding with no transport or message security that uses the system proxy. It
        /// accepts messages up to 104857600 bytes (100 MiB) and arrays up to 1048576 elements,
        /// which bounds how large a single call's payload can be.
        /// </summary>
        public static BasicHttpBinding GetWcfBinding()
        {
            var b = new BasicHttpBinding();
            b.MaxReceivedMessageSize = 104857600;
            b.ReaderQuotas = new XmlDictionaryReaderQuotas() { MaxArrayLength = 1048576 };
            b.Security.Mode = BasicHttpSecurityMode.None;
            b.UseDefaultWebProxy = true;
            return b;
        }

        /// <summary>
        /// Shared default address. Instance methods use the Adress given to the constructor, not
        /// this field.
        /// </summary>
        public static string BridenoServerAdress = "update-server.example";

        public UpdateLoader(string adr)
        {
            Adress = adr;
        }

        /// <summary>
        /// Runs the blocking HasSettings call on a thread-pool thread and returns its result
        /// through the captured local. An exception from the call propagates through the await.
        /// </summary>
        private async Task<bool> CheckSettingsAsync(IUpdateChecker checker, string category, string name)
        {
            bool hasSettings = false;
            await Task.Run(() => { hasSettings = checker.HasSettings(category, name); });
            return hasSettings;
        }

        public string Adress { get; set; }

        public System.Windows.Forms.Form Owner { get; set; }

        /// <summary>
        /// Reads a server-side file in chunks sized by its total: 4096 bytes up to 128 KB, 16384 up
        /// to 1 MB and 65536 above that. Example: Size 300000 gives part 16384 and offsets 0,
        /// 16384, …, 294912, which is 19 LoadPart2 calls. Cancelling throws a plain Exception, not
        /// OperationCanceledException. The progress window is closed in finally only when Show
        /// returned true, whether the read succeeds or fails.
        /// </summary>
        public static byte[] ReadData(DownloadCacheInfo info, IUpdateChecker checker)
        {
            var pr = Progress.Show("Загрузка");
            try
            {
                // The buffer is sized from the server's reported Size. If a chunk comes back
                // short, the rest of its range stays zero.
                var data = new byte[info.Size];
                int part = 4096;
                if (info.Size > 128 * 1024)
                {
                    part = 16384;
                }
                if (info.Size > 1024 * 1024)
                {
                    part = 65536;
                }
                for (int n = 0; n < info.Size; n += part)
                {
                    if (Progress.Canceling)
                    {
                        throw new Exception("Действие отменено");
                    }
                    var a = checker.LoadPart2(info, n, part);
                    for (int i = 0; i < a.Length; i++)
                    {
                        // The last chunk may return more bytes than remain. This check drops the
                        // excess instead of writing past the buffer end.
                        if (data.Length > n + i)
                        {
                            data[n + i] = a[i];
                        }
                    }
                    // Progress shows the offset where the current chunk starts, so the window
                    // reads just below the total when the loop ends.
                    Progress.SetValue(n, info.Size);
                    Progress.SetInfoText("Загружено: " + (n / 1024).ToString() + " кб из " + (info.Size / 1024).ToString() + " кб");
                }
                return data;
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Writes the archive as arc.zip inside the target folder, unpacks it into that same
        /// folder, then deletes the zip. Any existing arc.zip there is overwritten.
        /// </summary>
        private void ExtractData(byte[] data, string path)
        {
            Directory.CreateDirectory(path);
            var zipPath = Path.Combine(path, "arc.zip");
            File.WriteAllBytes(zipPath, data);
            Export.Unzip(zipPath, path);
            File.Delete(zipPath);
        }

        public bool HasLicence(string id)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            return checker.HasLicence(id);
        }

        public BridenoLicence[] GetLicences()
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            // GetLicences, GetLicence and DeleteLicence call CheckConnection before the real call.
            // HasLicence and AddLicence go straight to the service.
            checker.CheckConnection();
            return checker.GetLicences();
        }

        public BridenoLicence GetLicence(string id)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            checker.CheckConnection();
            return checker.GetLicence(id);
        }

        public bool AddLicence(BridenoLicence l)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            return checker.AddLicence(l);
        }

        public bool DeleteLicence(string id)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            checker.CheckConnection();
            return checker.DeleteLicence(id);
        }

        public void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            checker.SaveHorizUpdateStat(oldVer, newVer, regSn, cid);
        }

        /// <summary>
        /// newVer is set to the server's latest version before the download starts. The file is
        /// read in chunks and saved in the temp folder under the server-supplied Description as its
        /// name, overwriting any file of that name. Returns the saved path.
        /// </summary>
        public string GetHorizFirmware(decimal curentVer, int regSn, string cid, out decimal newVer)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            newVer = checker.GetHorizFirmwareVersion();
            var z = checker.GetHorizFirmware(curentVer, regSn, cid);
            var content = ReadData(z, checker);
            var path = Path.Combine(Path.GetTempPath(), z.Description);
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Same flow as GetHorizFirmware, using the 150 variants of the version and firmware calls.
        /// </summary>
        public string GetHorizFirmware150(decimal curentVer, int regSn, string cid, out decimal newVer)
        {
            var checker = GlobalWCFClientCreator.Creator.CreateUpdateChecker(Adress);
            newVer = checker.GetHorizFirmwareVersion150();
            var z = checker.GetHorizFirmware150(curentVer, regSn, cid);
            var content = ReadData(z, checker);
            var path = Path.Combine(Path.GetTempPath(), z.Description);
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// Compares the server's core version with the local core DLL. When the server's is newer,
        /// it downloads a fixed archive over HTTP, unpacks it into CoreUpdate and renames the
        /// unpacked folder to the name the settings staging in MakeCoreUpdateFiles also uses. If
        /// the DLL does not exist, nothing is downloaded and no message is shown. All failures,
        /// including download errors, end in one warning box.
        /// </summary>
        public async Task UpdateCoreAsync()
        {
            var msg = "";
            var pr = false;
            byte[] data = null;
            try
            {
                pr = await Progress.ShowAsync("Обновление ядра");
                Progress.SetMode(true);
                var checker = await GlobalWCFClientCreator.Creator.CreateUpdateCheckerAsync(Adress);
                var coreUpdatePath = Path.Combine(RegPaths.App, "CoreUpdate");
                var dllPath = Path.Combine(RegPaths.App, "Brideno.dll");
                if (File.Exists(dllPath))
                {
                    // The local version is the DLL's last write time, so the server value is
                    // compared as a timestamp. Copying or touching the DLL changes the outcome.
                    var curVer = new FileInfo(dllPath).LastWriteTime;
                    Progress.SetCaption("Проверка доступной версии");
                    // The blocking service call runs on the thread pool so the progress window
                    // keeps updating.
                    var ver = await Task.Run(() => { return checker.GetCoreUpdateVersion31(); });
                    Progress.SetMode(false);
                    if (ver > curVer)
                    {
                        {
                            Progress.SetCaption("Загрузка");
                            var url = "https://update-server.example/files/";
                            var name = "Registration31_update.zip";
                            // Uses the single-argument overload, so download percent drives the
                            // shared Progress window.
                            data = await DownloadWithProgressAsync(url + name);
                            Directory.CreateDirectory(coreUpdatePath);
                            ExtractData(data, coreUpdatePath);
                            var p = Path.Combine(coreUpdatePath, "Registration31_update");
                            var r = Path.Combine(coreUpdatePath, "Registration3_update");
                            // Any older staged folder under the target name is deleted first,
                            // because Directory.Move fails when the destination exists.
                            if (Directory.Exists(p))
                            {
                                if (Directory.Exists(r))
                                {
                                    Directory.Delete(r, true);
                                }
                                Directory.Move(p, r);
                            }
                        }
                        // The progress window is closed before each message box, on both the
                        // update and the no-update path.
                        if (pr)
                        {
                            await Progress.CloseAsync();
                        }
                        msg = "Обновление загружено.\r\nПерезапустите программу регистрации для установки обновления";
                        await GlobalUI.UI.ShowMessageBoxAsync(msg, "Загрузка обновления");
                    }
                    else
                    {
                        if (pr)
                        {
                            await Progress.CloseAsync();
                        }
                        msg = "У Вас установлена последняя версия Registration 3.1.\r\nОбновление не требуется.";
                        await GlobalUI.UI.ShowMessageBoxAsync(msg, "Обновление");
                    }
                }
            }
            catch (Exception ex)
            {
                if (pr)
                {
                    await Progress.CloseAsync();
                }
                msg = "Не удалось загрузить обновление с сервера:\r\n" + ex.Message;
                // For download failures the outer message is the fixed wrapper text, so the inner
                // message carries the actual cause.
                if (ex.InnerException != null)
                {
                    msg += "\r\n" + ex.InnerException.Message;
                }
                await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, "Загрузка обновления");
            }
        }

        /// <summary>
        /// Prefers a web link. If GetSettingsWebLink returns a link, the data is downloaded over
        /// HTTP. If it returns null or throws (the exception is swallowed), the data is read in
        /// chunks through GetSettings and ReadData instead. Either way the caller gets the archive
        /// bytes.
        /// </summary>
        private async Task<byte[]> ReadSettingsArrAsync(IUpdateChecker checker, string category, string name)
        {
            string link = null;
            try
            {
                Progress.SetCaption("Подготовка ссылки");
                Progress.SetMode(true);
                link = await Task.Run(() => { return checker.GetSettingsWebLink(category, name); });
            }
            catch { }
            finally
            {
                Progress.SetMode(false);
            }
            if (link != null)
            {
                Progress.SetCaption("Загрузка данных по ссылке");
                return await DownloadWithProgressAsync(link);
            }
            Progress.SetCaption("Загрузка данных");
            return ReadData(checker.GetSettings(category, name), checker);
        }

        /// <summary>
        /// Gets the zipped tablet list, reads its first entry into a temp file and loads it as a
        /// PlanshetList. Entries are grouped by upper-cased directory (category) and file name. The
        /// user then picks a category and a tablet, an existing local copy is backed up, and the
        /// server settings are downloaded and imported. Returns true only when the import step
        /// finishes. Cancelling either selection, or an error, gives false.
        /// </summary>
        public async Task<bool> LoadNewSettingsAsync()
        {
            Progress.Show("Получение списка планшетов");
            try
            {
                Progress.SetMode(true);
                var checker = await GlobalWCFClientCreator.Creator.CreateUpdateCheckerAsync(Adress);
                var data = await Task.Run(() => { return checker.GetPlanshetList(); });
                var tmp = Path.GetTempFileName();
                var mm = new MemoryStream(data);
                var zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(mm);
                // Only the first zip entry is read; the list is expected to be the single file in
                // the archive.
                var entry = zip.GetNextEntry();
                var dataZ = new byte[zip.Length];
                zip.Read(dataZ, 0, (int)zip.Length);
                File.WriteAllBytes(tmp, dataZ);
                var list = tmp.FromFile<PlanshetList>();
                File.Delete(tmp);
                var all = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
                foreach (var pl in list.List)
                {
                    // Example: the entry "ab/Dev1" becomes category "AB" with name "DEV1".
                    // Repeated names within a category are kept as duplicates.
                    var scat = Path.GetDirectoryName(pl).ToUpper();
                    var sname = Path.GetFileName(pl).ToUpper();
                    if (!all.ContainsKey(scat))
                    {
                        all.Add(scat, new System.Collections.Generic.List<string>());
                    }
                    all[scat].Add(sname);
                }
                // Closed before the selection dialogs so the window does not stay up while the
                // user chooses.
                Progress.Close();
                var scat1 = (await GlobalUI.UI.OneItemSelectionAsync(all.Keys.ToArray(), caption: "Выберите категорию"))?.ToString();
                if (scat1 != null)
                {
                    var name = (await GlobalUI.UI.OneItemSelectionAsync(all[scat1].ToArray(), caption: "Выберите планшет"))?.ToString();
                    if (name != null)
                    {
                        var msg = "Настройки для планшета '" + name + "' были обновлены с сервера.";
                        // The local tablet file is looked up as
                        // <PlanshPath>/<category>/<name>.planshet, using the upper-cased names
                        // from the list.
                        var plan = Path.Combine(RegPaths.PlanshPath, scat1, name + ".planshet");
                        if (File.Exists(plan))
                        {
                            // The backup goes into a per-date folder, so the current settings
                            // survive even if the download or import fails.
                            var savePath = Path.Combine(RegPaths.App, "OldSettings", StringExtentions.GetDateString(true), name);
                            Directory.CreateDirectory(savePath);
                            Export.ExportPlanshet(plan, savePath, false);
                            msg += "\r\nТекущие настройки сохранены в папку:\r\n" + savePath;
                        }
                        Progress.Show("Загрузка настроек");
                        var data1 = await ReadSettingsArrAsync(checker, scat1, name);
                        var downloadPath = Path.Combine(RegPaths.App, "loadedSettings", scat1, name);
                        await Import(data1, downloadPath, msg);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Progress.Close();
                await ShowErrorMessage("Не удалось загрузить настройки с сервера", "Загрузка настроек", ex);
            }
            finally
            {
                Progress.Close();
            }
            return false;
        }

        /// <summary>
        /// Unpacks the archive and imports it. If ImportSettings returns files, they are staged
        /// into the CoreUpdate folder and the user is told to restart. Otherwise okMsg is shown.
        /// The two messages are exclusive, so okMsg (with its backup path) is not shown when
        /// staging happens.
        /// </summary>
        private async Task Import(byte[] data, string downloadPath, string okMsg)
        {
            ExtractData(data, downloadPath);
            var files = await Export.ImportSettings(downloadPath, false);
            var res = false;
            if (files != null && files.Length > 0)
            {
                MakeCoreUpdateFiles(files, downloadPath);
                res = true;
            }
            Progress.Close();
            if (res)
            {
                await GlobalUI.UI.ShowWarningMessageBoxAsync("Для установки загруженных настроек необходимо перезапустить программу.\r\nЗакройте Registration3 и запустите " +
                        "заново, настройки будут установлены автоматически", "Загрузка настроек");
            }
            else
            {
                await GlobalUI.UI.ShowMessageBoxAsync(okMsg, "Загрузка настроек");
            }
        }

        /// <summary>
        /// Copies each imported file to the same relative path under
        /// CoreUpdate/Registration3_update. Example: sourcePath …\CAT\N and file …\CAT\N\sub\a.xml
        /// give sub\a.xml. Each file path must start with sourcePath for the substring to yield
        /// that relative part. File.Copy here does not overwrite, so an existing staged file causes
        /// a throw.
        /// </summary>
        private void MakeCoreUpdateFiles(string[] files, string sourcePath)
        {
            var cPath = Path.Combine(RegPaths.App, "CoreUpdate", "Registration3_update");
            Directory.CreateDirectory(cPath);
            foreach (var f in files)
            {
                var fPath = f.Substring(sourcePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                var destPath = Path.Combine(cPath, fPath);
                Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                File.Copy(f, destPath);
            }
            // Adds a copy of the current core DLL when the import brought none, so the staged
            // folder always holds one.
            if (!File.Exists(Path.Combine(cPath, "Brideno.dll")))
            {
                File.Copy(Path.Combine(RegPaths.App, "Brideno.dll"), Path.Combine(cPath, "Brideno.dll"));
            }
        }

        /// <summary>
        /// Creates the checker before showing progress, then verifies the credentials and uploads
        /// nothing if they fail. Each DeviceConstants is XML-serialized and sent one call at a time
        /// under its category key. Example: categories holding 3 and 2 items give total 5, and
        /// SetValue reports 0 through 4 before each upload.
        /// </summary>
        public async Task LoadConstantsToServerAsync(string user, string pass, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DeviceConstants>> dcCol)
        {
            var checker = await GlobalWCFClientCreator.Creator.CreateUpdateCheckerAsync(Adress);
            var pr = Progress.Show("Загрузка констант на сервер");
            try
            {
                if (!checker.CheckPass(user, pass))
                {
                    throw new Exception("Неверное имя или пароль");
                }
                XmlSerializer xml = new XmlSerializer(typeof(DeviceConstants));
                int cnt = 0;
                var total = dcCol.Values.Sum(n => n.Count);
                foreach (var category in dcCol.Keys)
                {
                    foreach (var dc in dcCol[category])
                    {
                        Progress.SetValue(cnt++, total);
                        // Serialization and the blocking upload run on the thread pool. Each is
                        // awaited before the next item, so uploads stay sequential.
                        await Task.Run(() =>
                        {
                            var ms = new MemoryStream();
                            xml.Serialize(ms, dc);
                            checker.LoadConsts(category, ms.ToArray());
                        });
                    }
                }
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Takes the category from the tablet file's parent folder name (…\CAT\x.planshet gives
        /// "CAT"). Missing settings are raised as an exception, so they reach the user through
        /// ShowErrorMessage with its prefix. Unlike UpdateSettingsAsync, nothing is backed up and
        /// ImportSettings is called with an extra true argument and no core-update staging.
        /// </summary>
        public async Task UpdaeteConstantsAsync(Planshet plt)
        {
            var msg = "";
            var pr = false;
            try
            {
                pr = Progress.Show("Загрузка констант");
                Progress.SetMode(true);
                var category = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                var name = plt.Name;
                var checker = await GlobalWCFClientCreator.Creator.CreateUpdateCheckerAsync(Adress);
                if (!await CheckSettingsAsync(checker, category, name))
                {
                    msg = "На сервере не найдены константы для '" + name.ToUpper() + "'";
                    throw new Exception(msg);
                }
                Progress.SetMode(false);
                var data = await ReadSettingsArrAsync(checker, category, name);
                var downloadPath = Path.Combine(RegPaths.App, "loadedSettings", category, name);
                ExtractData(data, downloadPath);
                await Export.ImportSettings(downloadPath, false, true);
                if (pr)
                {
                    Progress.Close();
                }
                msg = "Константы для планшета '" + name + "' были обновлены с сервера";
                await GlobalUI.UI.ShowMessageBoxAsync(msg, "Загрузка настроек");
            }
            catch (Exception ex)
            {
                if (pr)
                {
                    Progress.Close();
                }
                await ShowErrorMessage("Не удалось загрузить константы с сервера", "Загрузка констант", ex);
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
        }

        /// <summary>
        /// Joins the caption text, the exception message and, if present, one level of inner
        /// message, on separate lines.
        /// </summary>
        private static async Task ShowErrorMessage(string message, string caption, Exception ex)
        {
            var msg = message + ":\r\n" + ex.Message;
            if (ex.InnerException != null)
            {
                msg += "\r\n" + ex.InnerException.Message;
            }
            await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, caption);
        }

        /// <summary>
        /// Connects, checks that the server holds settings for this tablet, and asks for
        /// confirmation. It then backs up the current tablet, downloads the settings and imports
        /// them. Returns true after Import, whether it staged files or not. Returns false on
        /// refusal, when nothing is found, or on any error, which is shown as a warning.
        /// </summary>
        public async Task<bool> UpdateSettingsAsync(Planshet plt)
        {
            var msg = "";
            var pr = false;
            try
            {
                // The category is the name of the tablet file's parent folder, matching the
                // server's category keys.
                var category = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
                var name = plt.Name;
                pr = Progress.Show("Подключение к серверу");
                Progress.SetMode(true);
                var checker = await GlobalWCFClientCreator.Creator.CreateUpdateCheckerAsync(Adress);
                Progress.SetCaption("Поиск настроек");
                var hasSettings = await CheckSettingsAsync(checker, category, name);
                Progress.SetMode(false);
                // The progress window is closed before the question or warning box, and a new one
                // is opened for the save and download steps.
                if (pr)
                {
                    Progress.Close();
                }
                if (hasSettings)
                {
                    msg = "На сервере обнаружены настройки для '" + name.ToUpper() + "'\r\nЗагрузить и установить?";
                    if (!await GlobalUI.UI.ShowQuestionMessageBoxAsync(msg, "Загрузка настроек"))
                    {
                        return false;
                    }
                }
                else
                {
                    msg = "На сервере не найдены настройки для '" + name.ToUpper() + "'";
                    await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, "Загрузка настроек");
                    return false;
                }

                // The backup is made before the download, so the previous settings are kept even
                // if the download or import fails.
                pr = Progress.Show("Сохранение текущих настроек");
                var oldSettingsPath = Path.Combine(RegPaths.App, "OldSettings", StringExtentions.GetDateString(true), plt.Name);
                Directory.CreateDirectory(oldSettingsPath);
                Export.ExportPlanshet(plt.FileName, oldSettingsPath, false);

                Progress.SetCaption("Загрузка настроек");
                var data = await ReadSettingsArrAsync(checker, category, name);
                var downloadPath = Path.Combine(RegPaths.App, "loadedSettings", category, name);

                msg = "Настройки для планшета '" + name + "' были обновлены с сервера.\r\nТекущие настройки сохранены в папку:\r\n" + oldSettingsPath;
                await Import(data, downloadPath, msg);

                return true;
            }
            catch (Exception ex)
            {
                if (pr)
                {
                    Progress.Close();
                }
                await ShowErrorMessage("Не удалось загрузить настройки с сервера", "Загрузка настроек", ex);
            }
            finally
            {
                if (pr)
                {
                    Progress.Close();
                }
            }
            return false;
        }
    }
}
