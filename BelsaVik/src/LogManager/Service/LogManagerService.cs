/*
 * Keeps two log folders in check on a dispatcher timer, first five minutes after construction and
 * then once a day. Each run deletes any file older than ten days, gzips .log files older than a
 * day, and then deletes those .log files. The admin folder sits under a users-catalog drive, and
 * the user folder sits next to the application's folder. Both paths are computed at construction
 * and recomputed on a tick if either is blank. Every file and folder step catches and logs its own
 * exceptions, so one failure does not stop the rest.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.Log;
using GarleVik.Utils;



namespace BelsaVik.LogManager.Service;

public class LogManagerService : ILogManagerService, IDisposable
{
    private string userLogPath;
    private string adminLogPath;
    private readonly string adminLogPathComponent = @"\Public\PelvatorCache\logs";
    private DispatcherTimer managerTimer;
    private readonly ILogger _logger;
    public LogManagerService(ILogger logger)
    {
        _logger = logger;
        CreatePaths();
        try
        {
            // A DispatcherTimer ticks on the dispatcher of the constructing thread, so cleaning
            // only happens while that thread runs a dispatcher loop.
            managerTimer = new DispatcherTimer();
            managerTimer.Interval = TimeSpan.FromMinutes(5);
            managerTimer.Tick += ManagerTimer_Elapsed;
            managerTimer.Start();
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
    }
    private void RunManager(string filePath)
    {
        _logger.Info("Log cleaning started for" + filePath);
        // catching any old .log(s) files around
        LogCleaner(filePath, "*", 10, log:true);
        // Zipping before the 1-day delete below means a .log file is compressed before it is
        // removed. A file that could not be zipped, e.g. because its .gz already exists, is
        // deleted anyway.
        LogZipper(filePath, "*.log", 1);
        LogCleaner(filePath, "*.log", 1);
    }
    private void LogCleaner(string filePath, string searchPattern, int retentionPeriod, bool log = false)
    {
        try
        {
            var files = Directory.GetFiles(filePath, searchPattern).ToList();
            if (log != false)
            {
                _logger.Info($"LogManager found {files.Count} files");
            }
            CheckAndDeleteFiles(files, retentionPeriod, log);
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
    }
    private void LogZipper(string filePath, string searchPattern, int retentionPeriod)
    {
        try
        {
            var files = Directory.GetFiles(filePath, searchPattern).ToList();
            CheckAndZipFiles(files, retentionPeriod);
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
    }
    private void CheckAndDeleteFiles(List<string> files, int retentionPeriod, bool log = false)
    {
        int deleteCounter = 0;
        foreach (string file in files)
        {
            // Age is measured from the last write time in UTC; for example, a file last written 30
            // hours ago passes a 1-day retention.
            if ((DateTime.UtcNow - File.GetLastWriteTimeUtc(file)) >= TimeSpan.FromDays(retentionPeriod))
            {
                try
                {
                    File.Delete(file);
                    deleteCounter++;
                }
                catch (Exception exception)
                {
                    _logger.Error(exception.Message);
                }
            }
        }
        _logger.Info($"LogManager deleted {deleteCounter} files");
    }
    
    private void CheckAndZipFiles(List<string> files, int retentionPeriod)
    {
        int zipCounter = 0;
        foreach (string file in files)
        {
            if ((DateTime.UtcNow - File.GetLastWriteTimeUtc(file)) >= TimeSpan.FromDays(retentionPeriod))
            {
                try
                {
                    var fileToZip = File.ReadAllBytes(file);
                    // Empty files get no archive but are still removed by the following delete
                    // pass.
                    if(fileToZip.Length < 1)
                    {
                        _logger.Info($"{file} file has 0 bytes");
                        continue;
                    }

                    // CreateNew throws when file.gz already exists. The catch logs it, and that
                    // file is not zipped.
                    using (FileStream compressedFileStream = new FileStream(file + ".gz", FileMode.CreateNew))
                    {
                        using (GZipStream compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
                            compressionStream.Write(fileToZip, 0, fileToZip.Length);
                    }
                    zipCounter++;
                }
                catch (Exception exception)
                {
                    _logger.Error(exception.Message);
                }
            }
        }
        _logger.Info($"LogManager zipped {zipCounter} files");
    }
    private void ManagerTimer_Elapsed(object sender, EventArgs e)
    {
        // CreatePaths may have failed during construction, so it is retried here before cleaning.
        if(String.IsNullOrWhiteSpace(userLogPath) || String.IsNullOrWhiteSpace(adminLogPath))
        {
            CreatePaths();
        }

        RunManager(adminLogPath);
        RunManager(userLogPath);

        // After the first 5-minute run, the timer restarts with a one-day interval.
        managerTimer.Stop();
        managerTimer.Interval = TimeSpan.FromDays(1);
        managerTimer.Start();
    }
    private void CreatePaths()
    {
        try
        {
            adminLogPath = PathUtil.GetVolumenDriveForUsersCatalog() + adminLogPathComponent;

            // Location is normally the assembly file, so its folder is taken, and the logs folder
            // is a sibling of that folder; for example, C:\A\B\app.dll gives C:\A\logs.
            var dir = Assembly.GetExecutingAssembly().Location;
            if ((File.GetAttributes(dir) & FileAttributes.Directory) != FileAttributes.Directory)
            {
                dir = Path.GetDirectoryName(dir);
            }

            userLogPath = Directory.GetParent(dir).FullName + @"\logs";
        }
        catch (Exception exception)
        {
            _logger.Error(exception.Message);
        }
    }
    /// <summary>
    /// Releases nothing; the timer is stopped by DisposeService.
    /// </summary>
    public void Dispose()
    {
        
    }
    public void DisposeService()
    {
        // The handler is detached and the timer stopped, so the dispatcher lets it go.
        managerTimer.Tick -= ManagerTimer_Elapsed;
        managerTimer.Stop();
        
    }
}
