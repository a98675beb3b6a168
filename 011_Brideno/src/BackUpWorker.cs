/*
 * Deletes the subfolders under RegPaths.BackUpPath and totals the size of the files directly
 * inside them, in megabytes.
 */
using System;
using System.IO;
namespace Brideno
{
  public abstract class BackUpWorker
  {
    /// <summary>
    /// Limit in megabytes, the unit GetBackUpDataSizeMb returns.
    /// </summary>
    public const double MaxBackUpSizeMb = 10000.0;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void ClearBackUpFolders()
    {
      // Any exception ends deletion silently, so folders after the failing one remain.
      try
      {
        string[] backUpFolders = Directory.GetDirectories(RegPaths.BackUpPath);
        for (int index = 0; index < backUpFolders.Length; index++)
          Directory.Delete(backUpFolders[index], true);
      }
      catch
      {
      }
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static double GetBackUpDataSizeMb()
    {
      long s = 0;
      string[] backUpFolders = Directory.GetDirectories(RegPaths.BackUpPath);
      for (int index = 0; index < backUpFolders.Length; index++)
      {
        DirectoryInfo directoryInfo = new DirectoryInfo(backUpFolders[index]);
        // GetFiles lists only this folder's own files, so nested subfolders and files directly in
        // the backup path go uncounted.
        FileInfo[] files = directoryInfo.GetFiles();
        for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
        {
          FileInfo file = files[fileIndex];
          s += file.Length;
        }
      }
      // Bytes divided by 1024 twice, rounded to two places: 5,242,880 bytes gives 5.0.
      return Math.Round(s / 1024.0 / 1024.0, 2);
    }
  }
}
