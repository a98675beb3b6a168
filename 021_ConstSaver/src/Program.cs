/*
 * Command-line tool that backs up and restores the constants folder at RegPaths.ConstPath. The
 * first recognised switch decides the action and ends the run: -save copies live files into a
 * backup folder, -restore merges backups with live files, and -combine sends each file=path
 * argument to CombineConst. Exceptions are printed, not thrown.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;

namespace ConstSaver
{
    class Program
    {
		static string BK_FOLDER => RegPaths.App + @"Consts_OLD\";
		static void Main(string[] args)
		{
			RegPaths.ExecutablePath = System.Windows.Forms.Application.ExecutablePath;
			try
			{


				foreach (string param in args)
				{
					if (param.ToLower().Trim() == "-save")
					{
						SaveConsts();
						return;
					}
					if (param.ToLower().Trim() == "-restore")
					{
						RestoreConsts();
						return;
					}
					if (param.ToLower().Trim() == "-combine")
					{
						Console.WriteLine("combine");
						foreach (string arg in args)
						{
							// Splitting on '=' turns "file=C:\a.constants" into two parts; a path
							// holding another '=' gives more parts and is skipped. The path is
							// lowercased too.
							string[] pars = arg.Trim().Trim('"').ToLower().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
							if (pars.Length == 2 && pars[0] == "file" && File.Exists(pars[1]))
							{
								Console.WriteLine("file=" + pars[1]);
								Combine(pars[1]);

								
							}
						}
						return;
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		private static void SaveConsts()
		{
			// With no live folder, the existing backup is left untouched.
			if (!Directory.Exists(RegPaths.ConstPath)) return;
			Directory.CreateDirectory(BK_FOLDER);
			// Clearing first stops files deleted from the live folder lingering in the backup.
			foreach (string file in Directory.GetFiles(BK_FOLDER))
			{
				try
				{
					File.Delete(file);
				}
				catch
				{

				}
			}
			foreach (string file in Directory.GetFiles(RegPaths.ConstPath))
				File.Copy(file, BK_FOLDER + System.IO.Path.GetFileName(file), true);
		}

		private static void Combine(string file)
		{
			Console.WriteLine("Combining file: " + file);
			string f = Brideno.RegPaths.ConstPath + Path.GetFileName(file);
			Brideno.Standard.Export.CombineConst(file, f);
		}

		private static void RestoreConsts()
		{
			
			// Backups without a same-named live file are skipped; a failure skips only that file.
			foreach (string file in Directory.GetFiles(BK_FOLDER, "*.constants"))
			{
				try
				{
					ConstantsCollection consts = ConstantsCollection.FromFile(file);
					string f = Brideno.RegPaths.ConstPath + Path.GetFileName(file);
					if (File.Exists(f))
					{

						ConstantsCollection liveConsts = ConstantsCollection.FromFile(f);

						foreach (var d in liveConsts.Collection)
						{
							foreach (var c in d.Collection)
								consts.SetCurveConstants(d.Number, c);
						}


						consts.Save(f);

					}
				}
				catch
				{

				}
			}

		}
    }
}
