/*
 * Configures Serilog's static logger and wraps its calls so that a logging failure never reaches
 * the caller. StartSerilog has to run first; until then the wrappers write to whatever Log.Logger
 * holds. Each wrapper swallows any exception its call throws.
 */
using System;
using System.IO;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.File;

namespace Brideno;

public class Logger
{
    public static void StartSerilog(string appName)
    {
        // CreateDirectory does nothing when the LOG folder already exists, so repeated starts are
        // harmless.
        var BackUpPath = Path.Combine(RegPaths.BackUpPath, "LOG");
        Directory.CreateDirectory(BackUpPath);
        // With daily rolling, Serilog inserts the date before the extension, so an app named X
        // writes files of the form X-yyyyMMdd.txt.
        var fileName = Path.Combine(BackUpPath, appName + "-.txt");

        // The Console and Debug sinks take Debug and above, while the file takes Information and
        // above. Each file is capped at 1073741824 bytes (1 GiB), and only the 31 newest files are
        // kept.
        Log.Logger = new LoggerConfiguration()
            .WriteTo.Console(restrictedToMinimumLevel: LogEventLevel.Debug)
            .WriteTo.Debug(restrictedToMinimumLevel: LogEventLevel.Debug)
            .WriteTo.File(
            fileName,
            restrictedToMinimumLevel: LogEventLevel.Information,
            outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
            fileSizeLimitBytes: 1073741824,
            rollingInterval: RollingInterval.Day,
            retainedFileCountLimit: 31)
            .CreateLogger();
    }

    /// <summary>
    /// The message is a Serilog template, and vals fill its placeholders in order.
    /// </summary>
    public static void LogError(Exception ex, string message, params object[] vals)
    {
        try
        {
            Log.Error(ex, message, vals);
        }
        catch
        {
        }
    }

    public static void LogError(string message, params object[] vals)
    {
        try
        {
            Log.Error(message, vals);
        }
        catch
        {
        }
    }

    public static void LogWarning(string message, params object[] vals)
    {
        try
        {
            Log.Warning(message, vals);
        }
        catch
        {
        }
    }

    public static void LogDebug(string message, params object[] vals)
    {
        try
        {
            Log.Debug(message, vals);
        }
        catch
        {
        }
    }

    public static void LogInfo(string message, params object[] vals)
    {
        try
        {
            Log.Information(message, vals);
        }
        catch
        {
        }
    }
}
