/*
 * Packs a recording file and its companion format files into a temporary zip, then uploads that
 * zip to the cloud service in 1 MiB parts over the shared HttpClient. UploadInterval runs the
 * steps in order: it opens the record, awaits CheckRecord with the record's Guid, builds the zip,
 * hashes it, then posts the parts in order to "upload/InsertNewPart". Only the final part carries
 * the interval metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno.GeoCloudClient
{
	public abstract class IntervalUploader
	{
		private static async Task CreateZipFile(string zipFile, params string[] files)
		{
			// Entry names are stored as Unicode so non-ASCII file names stay intact; this is a
			// static setting and affects every later zip.
			ZipStrings.UseUnicode = true;
			using var outputStream = new ZipOutputStream(File.Create(zipFile));
			foreach (var item in files)
			{
				// Only the bare file name is kept, so all entries sit flat at the archive root.
				var fileName = Path.GetFileName(item);
				var entry = new ZipEntry(fileName);
				outputStream.PutNextEntry(entry);
				var data = File.ReadAllBytes(item);
				await Task.Run(() => outputStream.Write(data, 0, data.Length));
			}
			// Finish writes the zip's central directory, without which the archive cannot be read.
			outputStream.Finish();
			outputStream.Close();
		}

		public static async Task<bool> CheckRecord(Guid guid)
		{
			// A non-success status throws instead of returning false.
			var response = await CloudClient.Instance.HttpClient.PostAsJsonAsync("upload/CheckRecord", guid);
			if (response.IsSuccessStatusCode)
			{
				return await response.Content.ReadFromJsonAsync<bool>();
			}
			else
				throw new Exception("Ошибка при проверке файла");
		}

		private static CloudIntervalInfoModel CreateIntervalInfo(object record)
		{
			var info = new CloudIntervalInfoModel
			{
				RecordTime = ((Registration.IntervalInfo)record).StartDateTime,
				AsmItemsNames = ((Registration.IntervalInfo)record).AsmItemsNames,
				PlanshetName = ((Registration.Planshet)((Registration.IntervalInfo)record).Planshet).Name,
				PriborName = ((Registration.Planshet)((Registration.IntervalInfo)record).Planshet).PriborName,
				PriborNumbers = ((Registration.IntervalInfo)record).Device_Number.ToNumsString(),
				Speed = (int)((Registration.IntervalInfo)record).AvgSpeed,
				DepthDiapasonStr = ((Registration.IntervalInfo)record).Diapason.ToStringM(),
				Well = ((Registration.IntervalInfo)record).Well.Well,
				Comm = ((Registration.IntervalInfo)record).Well.Description,
			};

			return info;
		}

		public static async Task UploadInterval(string fileName)
		{
			var showProgress = Brideno.Progress.Show("Подготовка к отправке файла...", false);
			try
			{
				Brideno.Progress.SetInfoText("Загрузка файла " + Path.GetFileNameWithoutExtension(fileName));

				var part = new UploadingPartModel();
				var record = new Registration.RecordInterval(fileName, true);
				var check = IntervalUploader.CheckRecord(record.IntervalInfo.Guid);
				await check;

				part.FileId = record.IntervalInfo.Guid;
				part.FirstPart = true;

				var planshet = ((CloudClient)CloudClient.Instance).HttpClient;
				var partSize = 1024 * 1024;

				var tempPartFile = Path.GetTempFileName();

				Brideno.Progress.SetCaption("Соединение...");

				// The recording file is the first entry, followed by its other-format files.
				var files = new List<string>([fileName]);
				files.AddRange(record.IntervalInfo.OtherFormatFiles);
				await CreateZipFile(tempPartFile, files.ToArray());

				var hash = Utils.ComputeHash(tempPartFile);

				Brideno.Progress.SetCaption("Отправка данных...");

				using (var fs = File.OpenRead(tempPartFile))
				{
					var br = new BinaryReader(fs);

					while (fs.Position < fs.Length)
					{
						part.Position = fs.Position;

						// For example, a 2.5 MiB zip yields parts at positions 0, 1048576 and
						// 2097152, and the last part is 524288 bytes.
						var length = Math.Min(fs.Length - fs.Position, (long)partSize);

						part.Data = br.ReadBytes((int)length);

						// This is checked after the read has advanced the stream, so it is true
						// only for the chunk that reaches the end.
						part.LastPart = fs.Position == fs.Length;
						if (part.LastPart)
						{
							// FileLenght is the size of the original recording, while Hash is
							// computed over the zip.
							part.Info = CreateIntervalInfo(record.IntervalInfo);
							part.Info.FileName = Path.GetFileName(fileName) + "_самозапись";
							part.Info.FileLenght = new FileInfo(fileName).Length;
							part.Info.RecordTime = record.IntervalInfo.StartDateTime;
							part.Info.Hash = hash;
							part.Info.IntervalName = Path.GetFileNameWithoutExtension(fileName);
						}

						Brideno.Progress.SetValue(fs.Position, fs.Length);

						//Вданном месте посылаем блок данных
						var response = await planshet.PostAsJsonAsync("upload/InsertNewPart", part);
						if (response.IsSuccessStatusCode)
						{
							var result = await response.Content.ReadFromJsonAsync<UploadingPartAnswerModel>();
						}
						else
						{
							var message = await response.Content.ReadAsStringAsync();
							throw new Exception("Ошибка при отправке файла: " + message);
						}

						// Only the first posted part is marked FirstPart.
						part.FirstPart = false;
					}

				}
				// The temporary zip is removed only when every part succeeded; if a part throws,
				// the zip is left on disk.
				File.Delete(tempPartFile);
			}
			finally
			{
				// Close runs only when Show returned true.
				if (showProgress)
					Brideno.Progress.Close();
			}
		}
	}
}
