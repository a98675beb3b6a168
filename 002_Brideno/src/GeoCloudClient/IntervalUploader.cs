/*
 * Uploads a recorded interval file to the server. The record file and its other-format files are
 * zipped into a temp file, hashed, and posted in 512 KiB parts that share the record's Guid as
 * file id. The first part is flagged FirstPart. The last part carries the interval metadata built
 * by CreateCloudIntervalInfo. A progress window shows each stage and is closed at the end.
 */
using ICSharpCode.SharpZipLib.Zip;
using MyAspNetCore.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Brideno.Registration;

namespace Brideno.GeoCloudClient
{
    public static class IntervalUploader
    {
        private static async Task Zip(string zipFile, params string[] files)
        {
            // Unicode entry names keep non-ASCII file names intact in the archive.
            ZipStrings.UseUnicode = true;
            using (ZipOutputStream OutputStream = new ZipOutputStream(File.Create(zipFile)))
            {
                foreach (string file in files)
                {
                    // Entries use only the file name, so two input files with the same name in
                    // different folders would produce duplicate entry names.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                    OutputStream.PutNextEntry(entry);
                    var data = File.ReadAllBytes(file);
                    await Task.Run(() => { OutputStream.Write(data, 0, data.Length); });
                }
                OutputStream.Finish();
                OutputStream.Close();
            }
        }

        /// <summary>
        /// Returns the server's bool answer. A non-success status throws instead of returning
        /// false.
        /// </summary>
        public static async Task<bool> CheckRecord(Guid guid)
        {
            var response = await CloudClient.Instance.HttpClient.PostAsJsonAsync<Guid>("api/FileUpload/CheckLoaded", guid);
            if (response.IsSuccessStatusCode)
                return await response.Content.ReadFromJsonAsync<bool>();
            throw new Exception("Не удалось проверить наличие записи");
        }

        private static CloudIntervalInfoModel CreateCloudIntervalInfo(IntervalInfo info)
        {
            return new CloudIntervalInfoModel
            {
                RecordTime = info.StartDateTime,
                AsmItemsNames = info.AsmItemsNames,
                PlanshetName = info.Planshet.Name,
                PriborName = info.Planshet.PriborName,
                PriborNumbers = info.Device_Number.ToNumsString(),
                Speed = (int)info.AvgSpeed,
                DepthDiapasonStr = info.Diapason.ToStringM(),
                Well = info.Well.Well,
                Comm = info.Well.Description
            };
        }

        public static async Task UploadInterval(string fileName)
        {
            // Progress is closed at the end only if this call's Show returned true.
            bool pr = Progress.Show("Выгрузка данных");
            try
            {
                Progress.SetInfoText("Отправка " + Path.GetFileNameWithoutExtension(fileName));

                UploadingPartModel partModel = new UploadingPartModel();

                RecordInterval rec = new RecordInterval(fileName, true);

                await CheckRecord(rec.IntervalInfo.Guid);

                partModel.FileId = rec.IntervalInfo.Guid;
                partModel.FirstPart = true;

                var httpClient = CloudClient.Instance.HttpClient;
                // With 512 KiB parts, a 1,200,000-byte zip goes as parts at positions 0, 524288
                // and 1048576; the last part holds 151,424 bytes and has LastPart set.
                int blockSize = 512 * 1024;

                string zipFile = Path.GetTempFileName();

                Progress.SetCaption("Архивирование");
                List<string> fl = new List<string> { fileName };
                fl.AddRange(rec.IntervalInfo.OtherFormatFiles);
                await Zip(zipFile, fl.ToArray());

                string hash = FileUtils.ComputeHash(zipFile);

                Progress.SetCaption("Отправка данных на сервер");
                using (FileStream fs = File.OpenRead(zipFile))
                {
                    BinaryReader br = new BinaryReader(fs);
                    while (fs.Position < fs.Length)
                    {
                        partModel.Position = fs.Position;
                        // Reading at most the remaining bytes keeps the cast to int in range and
                        // makes the final read end exactly at the stream's length.
                        long bs = Math.Min(fs.Length - fs.Position, blockSize);
                        partModel.Data = br.ReadBytes((int)bs);
                        partModel.LastPart = fs.Position == fs.Length;
                        if (partModel.LastPart)
                        {
                            partModel.Info = CreateCloudIntervalInfo(rec.IntervalInfo);
                            partModel.Info.FileName = Path.GetFileName(fileName) + ".zip";
                            // FileLenght is the size of the original record file, not of the zip
                            // being sent.
                            partModel.Info.FileLenght = new FileInfo(fileName).Length;
                            partModel.Info.RecordTime = rec.IntervalInfo.StartDateTime;
                            partModel.Info.Hash = hash;
                            partModel.Info.IntervalName = Path.GetFileNameWithoutExtension(fileName);
                        }

                        Progress.SetValue(fs.Position, fs.Length);
                        var response = await httpClient.PostAsJsonAsync<UploadingPartModel>("api/FileUpload/UploadPart", partModel);
                        if (response.IsSuccessStatusCode)
                        {
                            var rpsData = await response.Content.ReadFromJsonAsync<UploadingPartAnswerModel>();
                        }
                        else
                        {
                            string errorText = await response.Content.ReadAsStringAsync();
                            // Any rejected part aborts the upload with the server's text. The
                            // finally block still closes progress.
                            throw new Exception("Не удалось выполнить передачу файла" + "\r\n" + errorText);
                        }
                        partModel.FirstPart = false;
                    }
                }


                File.Delete(zipFile);
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }
        }
    }
}
