/*
 * Supervises three child processes (the Java processor, the recorder and the OCR component),
 * starting them, watching their heartbeats and restarting them when they exit. The constructor
 * builds the heartbeat providers, the named-pipe status servers and the launch arguments for each
 * component once. Start first sweeps away leftover processes from earlier runs and then launches
 * all three, keeping each Process in pelvatorAppsDictionary. When a child raises Exited,
 * ProcessTerminated clears its entry and schedules RestartProcess after a one-second delay tied to
 * _cancellation. Starting and restarting are skipped while the agent flag is off or the remote
 * working mode is Disconnected or Upgrading, while Terminate kills the tracked children and sweeps
 * orphans again.
 */
using GarleVik.Configuration.RuntimeConfiguration;
using GarleVik.FileSystem;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Powershell;
using GarleVik.Utils;
using BelsaVik.Communication.Decoders;
using BelsaVik.Communication.NamedPipes;
using BelsaVik.Configuration;
using BelsaVik.Configuration.Remote;
using BelsaVik.Notifications.Service;
using BelsaVik.PackagePelvator;
using BelsaVik.Status;
using System.Diagnostics;
using System.Text;

namespace BelsaVik.Package
{
    public partial class PackageManager
    {
        /// <summary>
        /// Pause in milliseconds between a child's exit and its restart in ProcessTerminated; the
        /// delay task uses _cancellation's token, so cancelling it drops a pending restart.
        /// </summary>
        private const int RestartDelayMs = 1000;
        private GuiQueueManager _guiQueueManager;
        /// <summary>
        /// Thread-dump tool name, combined with AdminRootPathProvider.RootPath in ThreadDump and
        /// run with the Java pid as its only argument.
        /// </summary>
        private const string JstackExe = "jstack.exe";

        /// <summary>
        /// Builds every collaborator up front. The processor pipe decoder feeds both
        /// processorHeartbeat and processorStatusProvider, while the recorder pipe only feeds
        /// recorderHeartbeat, so task-level recording state comes from the processor side alone.
        /// The three launch arguments are computed from the configuration as it stands here and
        /// kept in fields that later starts and restarts read.
        /// </summary>
        public PackageManager(ILogger logger, SupervisorConfiguration configuration, RemoteConfigurationListener listener, INotificationService notificationService)
        {

            _guiQueueManager = new GuiQueueManager(logger);
            _logger = logger;
            _cancellation = new CancellationTokenSource();
            _listener = listener;
            _powershell = new Powershell(logger);
            processorHeartbeat = new HearbeatProvider("Processor");
            recorderHeartbeat = new HearbeatProvider("Recorder");
            processorStatusProvider = new ProcessorStatusProvider(notificationService);
            processorStatusNamedPipe = new NamedPipeStatusServer(logger, "heartbeatProcessor", new ProcessorStatusMessageDecoder(logger, "Processor", processorHeartbeat, processorStatusProvider));
            recorderStatusNamedPipe = new NamedPipeStatusServer(logger, "heartbeatRecorder", new HearbeatDecoder(logger, "Recorder", recorderHeartbeat));

            // RECORDER_ADMIN is not prepared here, and neither StartProcess overload has a case
            // for it.
            JavaAppParam = PreparePelvatorPackage(_listener, configuration, AppType.JAVA);
            RecorderAppParam = PreparePelvatorPackage(_listener, configuration, AppType.RECORDER);
            PelvatorOcrAppParam = PreparePelvatorPackage(_listener, configuration, AppType.PELVATOR_OCR);
        }

        /// <summary>
        /// Only flips the flag and neither starts nor stops anything. Start, StartPackages,
        /// RestartProcess and CheckComponentsRunning read it, so turning it off blocks future
        /// starts and restarts but leaves running children alone.
        /// </summary>
        public void SetAgentEnabled(bool agentEnabled)
        {
            AgentEnabled = agentEnabled;
        }

        public bool GetAgentEnabled()
        {
            return AgentEnabled;
        }

        /// <summary>
        /// The same enable and mode gate as StartPackages is checked before the orphan sweep, so
        /// nothing is killed when the packages would not be started anyway. The sweep runs first so
        /// a leftover child from a previous run is gone before new ones are launched.
        /// </summary>
        public void Start()
        {
            var mode = _listener.GetGenericConfiguration().WorkingMode;
            if (!AgentEnabled || mode is AgentParametersDto_workingMode.Disconnected || mode is AgentParametersDto_workingMode.Upgrading)
                return;

            TerminateOrphanProcesses();
            StartPackages();
        }

        public void Terminate()
        {
            Cleanup();
        }

        /// <summary>
        /// Runs the thread-dump tool on the given pid and writes its standard output to a
        /// ThreadDump_&lt;pid&gt;_&lt;timestamp&gt;.log file under Public\PelvatorCache\logs on the
        /// users volume; anything on standard error is logged as a failure. Every exception is
        /// logged and swallowed, so a failed dump does not stop the taskkill that follows in
        /// KillJavaByPID.
        /// </summary>
        private void ThreadDump(string pid)
        {
            try
            {
                string jstackPath = Path.Combine(AdminRootPathProvider.RootPath, JstackExe);

                _logger.Info("Execute thread dump on " + pid);
                // The timestamp has second resolution, so two dumps of the same pid within one
                // second share a name and WriteAllText replaces the first.
                var threadDumpLogPath = $@"Public\PelvatorCache\logs\ThreadDump_{pid}_{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.log";
                var threadDumpLogPathFull = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), threadDumpLogPath);

                Process process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = jstackPath,
                        WorkingDirectory = AdminRootPathProvider.RootPath,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        Arguments = pid ?? ""
                    }
                };

                process.Start();

                // ReadToEnd returns only once the tool closes its output, so the log file is
                // written once with the complete dump.
                string output = process.StandardOutput.ReadToEnd();
                File.WriteAllText(threadDumpLogPathFull, output);

                string error = process.StandardError.ReadToEnd();
                if (!string.IsNullOrEmpty(error))
                {
                    _logger.Error("Thread dump failed: " + error);
                }

                process.WaitForExit();
                process.Close();
            }
            catch (Exception ex)
            {
                _logger.Error($"Execute thread dump error {ex}");
            }
        }

        /// <summary>
        /// Keeps the newest numberOfFilesToLeave files whose name contains ThreadDump, ordered by
        /// creation time, and deletes the rest. Example: with five dumps and 3 passed in, the two
        /// oldest are deleted. KillJavaByPID calls this with 3 just before writing a new dump, so
        /// at most four dumps remain afterwards. A missing folder or a failed delete is logged and
        /// ends the sweep.
        /// </summary>
        private void RemoveOldThreadDumps(int numberOfFilesToLeave)
        {
            try
            {
                var directory = Path.Combine(PathUtil.GetVolumenDriveForUsersCatalog(), "Public\\PelvatorCache\\logs");

                var directoryInfo = new DirectoryInfo(directory);

                var files = directoryInfo.GetFiles()
                    .Where(fileInf => fileInf.Name.Contains("ThreadDump"))
                    .OrderByDescending(file => file.CreationTime);

                // count rises only over the first N files of the newest-first sequence, and every
                // later file is deleted; passing 0 or less deletes every match.
                int count = 0;
                foreach (var file in files)
                {
                    if (count < numberOfFilesToLeave)
                    {
                        count++;
                        continue;
                    }

                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Error while removing thread dumps: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true with no check while the agent flag is off. If either heartbeat is stale, it
        /// logs the kill info of each dead side, kills Java through the pid file, kills the
        /// recorder and OCR processes, and resets both heartbeats with Started so the next check
        /// counts afresh. Recorder and OCR processes killed here still have Exited enabled, so
        /// ProcessTerminated schedules their restart.
        /// </summary>
        public bool CheckComponentsRunning()
        {
            if (!AgentEnabled)
                return true;

            if (!processorHeartbeat.IsProcessAlive() || !recorderHeartbeat.IsProcessAlive())
            {
                if (!processorHeartbeat.IsProcessAlive())
                    _logger.Error(processorHeartbeat.GetKillInfo());

                if (!recorderHeartbeat.IsProcessAlive())
                    _logger.Error(recorderHeartbeat.GetKillInfo());

                // The argument turns on the thread dump only when the processor heartbeat is the
                // dead one; a recorder-only failure kills Java without a dump.
                KillJavaByPID(!processorHeartbeat.IsProcessAlive());

                processorHeartbeat.Started();

                // Recorder and OCR are killed whichever heartbeat failed.
                if (pelvatorAppsDictionary.ContainsKey(AppType.RECORDER))
                    KillProcessTree(pelvatorAppsDictionary[AppType.RECORDER]);
                
                if (pelvatorAppsDictionary.ContainsKey(AppType.PELVATOR_OCR))
                    KillProcessTree(pelvatorAppsDictionary[AppType.PELVATOR_OCR]);                
                
                recorderHeartbeat.Started();
            }

            // A tracked process that has exited, or whose HasExited throws, makes the result
            // false. A never-started Process throws here, and so does a null entry left by
            // ProcessTerminated during the restart delay, so the check reports false until the
            // restart has stored a new Process.
            foreach (KeyValuePair<AppType, Process> app in pelvatorAppsDictionary)
            {
                try
                {
                    if (app.Value.HasExited)
                        return false;
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Reads state that the processor named-pipe decoder writes into processorStatusProvider.
        /// </summary>
        public bool IsTaskLevelRecordingOn()
        {
            return processorStatusProvider.IsTaskLevelRecordingOn();
        }
        /// <summary>
        /// Iterates over a ToList copy because the loop body writes back into
        /// pelvatorAppsDictionary. Null entries are skipped. Each live entry is shut down and then
        /// set to null. The orphan sweep afterwards catches Java and low-level processes that are
        /// not held in the dictionary.
        /// </summary>
        private void Cleanup()
        {
            try
            {
                foreach (var app in pelvatorAppsDictionary.Where(app => app.Value != null).ToList())
                {
                    CleanUpProcess(app.Value);
                    pelvatorAppsDictionary[app.Key] = null;
                }
                TerminateOrphanProcesses();
            }
            catch (Exception ex)
            {
                _logger.Error("CleanUp error " + ex.Message);
            }
        }

        /// <summary>
        /// A process that has already exited is returned from at once, without the kill or the
        /// Dispose below.
        /// </summary>
        private void CleanUpProcess(Process handle)
        {
            try
            {
                if (handle.HasExited)
                    return;

                _logger.Info($"Process shutdown [pid: {handle.Id}]");

                // Turning off EnableRaisingEvents before the kill keeps Exited from firing, so
                // ProcessTerminated does not schedule a restart for a process being shut down
                // here.
                handle.EnableRaisingEvents = false;

                KillProcessTree(handle);

                handle?.Dispose();
            }

            catch (Exception e)
            {
                _logger.Error($"Unable to kill process: {e.Message}");
            }
        }

        /// <summary>
        /// Static, so it is computed once when the class is first used; the heap-dump folder in
        /// JVM_FLAGS is built from it.
        /// </summary>
        private static string publicFolderPath = Path.Combine(GarleVik.Utils.PathUtil.GetVolumenDriveForUsersCatalog(), "Public");

        /// <summary>
        /// Put in front of the Java component's own arguments in StartJava, with the trailing space
        /// separating the two. MaxRAMPercentage=12 of the 8g MaxRAM cap limits the heap to about
        /// 0.96 GB, and an out-of-memory error writes a heap dump into
        /// Public\PelvatorCache\HeapDumps.
        /// </summary>
        private string JVM_FLAGS = @"-client " +
                   "-XX:MaxRAM=8g " +
                   "-XX:MaxRAMPercentage=12 " +
                   "-XX:+UseSerialGC " +
                   "-XX:+HeapDumpOnOutOfMemoryError " +
                   "-XX:HeapDumpPath=" + publicFolderPath + "\\PelvatorCache\\HeapDumps ";

        /// <summary>
        /// Kills through a forced taskkill run by the Powershell wrapper rather than Process.Kill.
        /// When doThreadDump is set, old dumps are pruned to three and a new dump is taken first. A
        /// non-numeric pid file or an unreadable MainModule also ends in the logged catch.
        /// </summary>
        private void KillJavaByPID(bool doThreadDump = false)
        {
            try
            {
                // pid.txt is resolved against the current working directory, not the executable
                // folder. If the file is missing or its pid is not running, the exception is logged
                // and nothing is killed; a pid that is not our java is not killed either.
                var javaPid = File.ReadAllText(@"..\pid.txt");
                // int.Parse accepts surrounding whitespace, so a trailing newline in the pid file
                // still parses. MainModule is read so IsOurJava can confirm the executable path
                // before anything is killed.
                if (!string.IsNullOrEmpty(javaPid) && IsOurJava(Process.GetProcessById(int.Parse(javaPid)).MainModule.FileName))
                {
                    if (doThreadDump)
                    {
                        // Pruning runs before the new dump is written, so the new dump is never
                        // among the files deleted.
                        RemoveOldThreadDumps(3);
                        ThreadDump(javaPid);
                    }

                    var comm = "taskkill /pid " + javaPid + " /f";
                    _logger.Debug("Kill java component (if running) pid " + javaPid);
                    _powershell.RunCommand(comm);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message ?? "");
            }
        }

        /// <summary>
        /// Targets only the pid recorded in pid.txt. KillAllJava, which runs right after it in
        /// TerminateOrphanProcesses, then sweeps other javaw processes by name and path.
        /// </summary>
        private void KillOrphanJavaProcess()
        {
            _logger.Info("Check if there is orphan PelvatorJava process");

            // The process is tried up to maxRetries (5) times, with a 500 ms pause between tries.
            // The loop stops as soon as the process has exited within waitInterval (10 s), or when
            // the pid is not our java. Parse and lookup errors are swallowed so the loop keeps going.
            for (int retry = 1; retry <= maxRetries; retry++)
            {
                string pelvatorId;
                try
                {
                    pelvatorId = File.ReadAllText(@"..\pid.txt");
                }
                catch
                {
                    // If the file cannot be read, a fixed fallback value is parsed instead. A
                    // lookup of that value that fails is swallowed, and one that finds a process
                    // not passing IsOurJava ends the loop.
                    pelvatorId = "69696969";
                }


                // An empty pid file skips straight to the 500 ms sleep and uses up one retry.
                if (!string.IsNullOrEmpty(pelvatorId))
                {
                    try
                    {
                        var p = Process.GetProcessById(int.Parse(pelvatorId));
                        if (!IsOurJava(p.MainModule.FileName))
                            break;
                        _logger.Info($"killing Orphan PelvatorJava process {p.Id}");
                        p.Kill();
                        p.WaitForExit(waitInterval);

                        if (p.HasExited)
                            break;
                    }
                    catch
                    {
                    }
                }

                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Kills every javaw process whose executable path passes IsOurJava, in up to maxRetries
        /// passes with waitInterval allowed per process. It returns true when a pass ends with no
        /// process flagged as still running; with no matching javaw, the first pass finds nothing
        /// and returns true. Any exception, for example a javaw whose MainModule cannot be read
        /// inside the Where filter, is logged and returns false, which stops the sweep for the
        /// remaining processes.
        /// </summary>
        private bool KillAllJava()
        {

            bool isProcessStillRunning = false;
            for (int retry = 1; retry <= maxRetries; retry++)
            {
                try
                {
                    foreach (Process process in Process.GetProcessesByName("javaw").Where(process => IsOurJava(process.MainModule.FileName)))
                    {
                        _logger.Info($"Try to kill java instance {process.MainModule.FileName}  {process.Id}");
                        process.Kill();
                        process.WaitForExit(waitInterval);

                        if (!process.HasExited)
                            isProcessStillRunning = true;
                        process.Dispose();
                    }

                    if (!isProcessStillRunning)
                        return true;
                }
                catch (Exception e)
                {
                    _logger.Error("Kill java exception " + e.Message);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on a fixed folder fragment in the executable path, using case-sensitive
        /// Contains, so a differently cased path is not matched; a null path gives false.
        /// </summary>
        public static bool IsOurJava(string filepath)
        {
            return (filepath != null && filepath.Contains("Roaming\\ZenveRa"));
        }
        /// <summary>
        /// Launch order is recorder, then Java, then OCR. Each result is stored even when Start
        /// threw, because the start helpers log the error and still return the Process;
        /// CheckComponentsRunning then reports false for it.
        /// </summary>
        private void StartPackages()
        {
            var mode = _listener.GetGenericConfiguration().WorkingMode;
            if (!AgentEnabled || mode is AgentParametersDto_workingMode.Disconnected || mode is AgentParametersDto_workingMode.Upgrading)
                return;

            Process recorderProcess = StartProcess(AppType.RECORDER, RecorderAppParam);
            if (pelvatorAppsDictionary.ContainsKey(AppType.RECORDER))
                pelvatorAppsDictionary[AppType.RECORDER] = recorderProcess;
            else
                pelvatorAppsDictionary.Add(AppType.RECORDER, recorderProcess);

            Process javaProcess = StartProcess(AppType.JAVA, JavaAppParam);
            if (pelvatorAppsDictionary.ContainsKey(AppType.JAVA))
                pelvatorAppsDictionary[AppType.JAVA] = javaProcess;
            else
                pelvatorAppsDictionary.Add(AppType.JAVA, javaProcess);

            Process pelvatorOcrProcess = StartProcess(AppType.PELVATOR_OCR, PelvatorOcrAppParam);
            if (pelvatorAppsDictionary.ContainsKey(AppType.PELVATOR_OCR))
                pelvatorAppsDictionary[AppType.PELVATOR_OCR] = pelvatorOcrProcess;
            else
                pelvatorAppsDictionary.Add(AppType.PELVATOR_OCR, pelvatorOcrProcess);
        }

        /// <summary>
        /// Returns null for an AppType without a case, such as RECORDER_ADMIN, and StartPackages
        /// would store that null.
        /// </summary>
        private Process StartProcess(AppType appType, PelvatorComponentArg arg)
        {
            switch (appType)
            {
                case AppType.JAVA:
                    return StartJava(arg);
                case AppType.RECORDER:
                    return StartLowLevelComponent(arg, AppType.RECORDER);
                case AppType.PELVATOR_OCR:
                    return StartLowLevelComponent(arg, AppType.PELVATOR_OCR);
            }
            return null;
        }

        /// <summary>
        /// Same dispatch as the overload above, but it reads the launch arguments kept in fields
        /// since construction; RestartProcess uses it.
        /// </summary>
        private Process StartProcess(AppType appType)
        {
            switch (appType)
            {
                case AppType.JAVA:
                    return StartJava(JavaAppParam);
                case AppType.RECORDER:
                    return StartLowLevelComponent(RecorderAppParam, AppType.RECORDER);
                case AppType.PELVATOR_OCR:
                    return StartLowLevelComponent(PelvatorOcrAppParam, AppType.PELVATOR_OCR);
            }
            return null;
        }
        private Process StartJava(PelvatorComponentArg arg)
        {
            string arguments = arg.BuildProcessArgParameters();

            arguments = JVM_FLAGS + arguments;

            // Example: with a.jar and b.jar in the lib folder, the token becomes
            // "<lib>\a.jar;<lib>\b.jar" in double quotes, a single semicolon-separated argument.
            arguments = arguments.Replace("@JAR_PATH@", BuildClasspathParameters());

            var prefix = " ";
            //di sicurezza
            if (!arguments.Contains(javaPackage))
            {
                arguments = arguments + prefix + javaPackage;
            }

            // Unlike the low-level components, the executable is arg.Path plus arg.Executable and
            // the working directory is used as given, not resolved against the supervisor folder;
            // no CreateNoWindow flag is set.
            Process process = new Process
            {
                StartInfo =
            {
                FileName = arg.Path + arg.Executable,
                Arguments = arguments,
                WorkingDirectory = arg.Workdir,
                UseShellExecute = false,
            }
            };

            try
            {
                // The Exited handler is wired and events are enabled before Start, so the handler
                // covers the process from launch. If Start throws, the unstarted Process is
                // returned all the same.
                process.Exited += (e, m) => ProcessTerminated(AppType.JAVA, process);
                process.EnableRaisingEvents = true;
                process.Start();

                _logger.Info($"Started process {process.Id} java :{arguments}");
            }
            catch (Exception e)
            {
                _logger.Error("Exception during start Java App " + e.Message);
            }

            return process;
        }

        /// <summary>
        /// Resolves arg.Workdir against the parent of the supervisor's base directory. For example,
        /// a base of &lt;root&gt;\bin\ gives &lt;root&gt;\ plus Workdir. That folder serves as both
        /// the working directory and the executable's prefix. The prefix is joined to Executable by
        /// plain concatenation, so Workdir must end with a directory separator to form a valid
        /// path.
        /// </summary>
        private Process StartLowLevelComponent(PelvatorComponentArg arg, AppType appType)
        {
            var appDirPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\"));
            string appPath = Path.Combine(appDirPath, arg.Workdir);

            var psi = new ProcessStartInfo
            {
                FileName = appPath + arg.Executable,
                Arguments = arg.BuildProcessArgParameters(),
                WorkingDirectory = appPath,
                RedirectStandardOutput = false,
                RedirectStandardError = false,
                UseShellExecute = false,
                CreateNoWindow = true,
            };

            Process process = new Process
            {
                StartInfo = psi
            };

            // A Process whose Start fails never runs, so this handler never fires for it and no
            // restart comes from that attempt.
            process.Exited += (e, m) => ProcessTerminated(appType, process);
            process.EnableRaisingEvents = true;

            try
            {
                process.Start();

                _logger.Info($"Started process {process.Id} {appType} :{arg.BuildProcessArgParameters()}");
            }
            catch (Exception e)
            {
                _logger.Error($"Exception during start {appType} App: " + e.Message);
            }

            return process;
        }

        /// <summary>
        /// Handles Exited. If Refresh or reading Id throws, the process is treated as killed and no
        /// restart is scheduled; otherwise the exit is logged and a restart is queued. In both
        /// cases finally clears the dictionary entry and disposes the Process, so the entry stays
        /// null during the delay.
        /// </summary>
        private void ProcessTerminated(AppType package, Process process)
        {
            var wasKilled = false;
            try
            {
                process.Refresh();
                process.Exited -= (e, m) => ProcessTerminated(package, process);
                _logger.Error($"Process terminated. Restarting. [name={package}, pid={process.Id}]");
            }
            catch (Exception)
            {
                wasKilled = true;
            }
            finally
            {
                pelvatorAppsDictionary[package] = null;
                process.Dispose();
            }

            if (!wasKilled)
            {
                // Trace: if the token is cancelled during the one-second wait, the
                // OnlyOnRanToCompletion continuation is cancelled instead of running
                // RestartProcess, and the OnlyOnCanceled continuation logs it. If RestartProcess
                // throws, the restart task faults and the failure is logged.
                var restart = Task.Delay(RestartDelayMs, _cancellation.Token)
                    .ContinueWith(_ => RestartProcess(package), TaskContinuationOptions.OnlyOnRanToCompletion);
                restart.ContinueWith(_ => _logger.Info($"Task canceled [name={package}]"), TaskContinuationOptions.OnlyOnCanceled);
                restart.ContinueWith(_ => _logger.Error($"Task failure [name={package}]"), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// Works inside processor\pelvator-processor\BOOT-INF next to the supervisor's folder. It
        /// first removes one outdated OCR jar, then the listed duplicate jars and the legacy class
        /// files and folders. It finally joins the collected jar paths into one quoted,
        /// semicolon-separated string.
        /// </summary>
        private string BuildClasspathParameters()
        {
            // The base comes from the running executable's file, not the working directory, so
            // Parent is the folder above the supervisor executable.
            var executingPath = new DirectoryInfo(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));

            string processorDirectory = executingPath.Parent.FullName;

            //taglia versioni doppie!    
            processorDirectory = Path.Combine(processorDirectory, "processor", "pelvator-processor", "BOOT-INF", "lib");

            var paths = Directory.GetFiles(processorDirectory, "*.jar");
            // Only one matching file is removed. After a successful delete, the jar list is read
            // again and the loop breaks; after an IOException, the next candidate is tried.
            foreach (var path in Directory.GetFiles(processorDirectory, "docmillOCR*"))
            {
                if (path is not null && path.Contains("docmillOCR-1.0"))
                {
                    try
                    {
                        File.Delete(path);
                        _logger.Info("File deleted: " + path);
                        paths = Directory.GetFiles(processorDirectory, "*.jar");
                    }
                    catch (IOException ex)
                    {
                        _logger.Error($"Error deleting file " + path + ": " + ex.Message);
                        continue;
                    }
                    break;
                }
            }

            // Each entry is a jar file name without extension. DeleteDuplicates removes the file
            // of exactly that name when it is present, and a name absent from the folder only
            // produces a debug log.
            var duplicates = new List<string>();
            duplicates.Add("animal-sniffer-annotations-1.21");
            duplicates.Add("aspectjweaver-1.9.20");
            duplicates.Add("checker-qual-3.12.0");
            duplicates.Add("commons-io-2.6");
            duplicates.Add("disruptor-3.4.2");
            duplicates.Add("error_prone_annotations-2.14.0");
            duplicates.Add("failureaccess-1.0.1");
            duplicates.Add("grpc-api-1.51.0");
            duplicates.Add("grpc-client-spring-boot-starter-4.9.1");
            duplicates.Add("grpc-context-1.51.0");
            duplicates.Add("grpc-core-1.51.0");
            duplicates.Add("grpc-netty-shaded-1.51.0");
            duplicates.Add("grpc-protobuf-1.51.0");
            duplicates.Add("grpc-protobuf-lite-1.51.0");
            duplicates.Add("grpc-stub-1.51.0");
            duplicates.Add("guava-31.1-android");
            duplicates.Add("h2-2.1.214");
            duplicates.Add("httpcore5-5.2.2");
            duplicates.Add("httpcore5-h2-5.2.2");
            duplicates.Add("jackson-annotations-2.15.2");
            duplicates.Add("jackson-core-2.15.2");
            duplicates.Add("jackson-databind-2.15.2");
            duplicates.Add("jackson-datatype-jdk8-2.15.2");
            duplicates.Add("jackson-datatype-jsr310-2.15.2");
            duplicates.Add("jackson-module-parameter-names-2.15.2");
            duplicates.Add("jeromq-0.5.2");
            duplicates.Add("j2objc-annotations-1.3");
            duplicates.Add("lombok-1.18.26");
            duplicates.Add("micrometer-commons-1.11.4");
            duplicates.Add("micrometer-observation-1.11.4");
            duplicates.Add("perfmark-api-0.25.0");
            duplicates.Add("protobuf-java-3.21.7");
            duplicates.Add("proto-google-common-protos-2.9.0");
            duplicates.Add("reactor-core-3.5.10");
            duplicates.Add("slf4j-api-2.0.9");
            duplicates.Add("snakeyaml-1.33");
            duplicates.Add("spring-aop-6.0.12");
            duplicates.Add("spring-beans-6.0.12");
            duplicates.Add("spring-boot-3.1.4");
            duplicates.Add("spring-boot-autoconfigure-3.1.4");
            duplicates.Add("spring-context-6.0.12");
            duplicates.Add("spring-core-6.0.12");
            duplicates.Add("spring-expression-6.0.12");
            duplicates.Add("spring-integration-core-6.1.3");
            duplicates.Add("spring-integration-file-6.1.3");
            duplicates.Add("spring-integration-zeromq-5.4.0-M3");
            duplicates.Add("spring-jcl-6.0.12");
            duplicates.Add("spring-messaging-6.0.12");
            duplicates.Add("spring-retry-2.0.3");
            duplicates.Add("spring-tx-6.0.12");
            duplicates.Add("spring-web-6.0.12");
            duplicates.Add("spring-webmvc-6.0.12");
            duplicates.Add("annotations-13.0");
            duplicates.Add("grpc-services-1.51.0");
            duplicates.Add("grpc-spring-boot-starter-4.9.1");
            duplicates.Add("kotlin-stdlib-1.8.22");
            duplicates.Add("kotlin-stdlib-common-1.8.22");
            duplicates.Add("kotlin-stdlib-jdk7-1.8.22");
            duplicates.Add("kotlin-stdlib-jdk8-1.8.22");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final-linux-aarch_64");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final-linux-x86_64");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final-osx-aarch_64");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final-osx-x86_64");
            duplicates.Add("netty-tcnative-boringssl-static-2.0.61.Final-windows-x86_64");
            duplicates.Add("netty-tcnative-classes-2.0.61.Final");
            duplicates.Add("protobuf-java-util-3.21.7");

            DeleteDuplicates(processorDirectory, duplicates);

            string processorPath = executingPath.Parent.FullName;

            //delete unused custom classes
            string processorDirectoryClasses = processorPath;
            // DeleteLegacyClasses and DeleteLegacyDirectories below both work inside this one
            // package folder of the unpacked classes.
            processorDirectoryClasses = Path.Combine(new string[] { processorDirectoryClasses, "processor", "pelvator-processor", "BOOT-INF", "classes", "com", "pelvator", "ai", "client", "domain", "chrome" });
            var legacyClasses = new List<string>();
            legacyClasses.Add("HardcodedDevtoolsRegisterer");
            DeleteLegacyClasses(processorDirectoryClasses, legacyClasses);

            //delete unused folders
            var legacyDirectories = new List<string>();
            legacyDirectories.Add("dump");
            legacyDirectories.Add("injection");
            legacyDirectories.Add("instance");
            legacyDirectories.Add("report");
            legacyDirectories.Add("tab");
            DeleteLegacyDirectories(processorDirectoryClasses, legacyDirectories);

            //delete unused folders chrome commands in messages/lowlevel
            string messageDirectory = processorPath;
            // Only the chrome subfolder of the lowlevel message package is removed from here.
            messageDirectory = Path.Combine(new string[] { messageDirectory, "processor", "pelvator-processor", "BOOT-INF", "classes", "com", "pelvator", "ai", "client", "domain", "message", "lowlevel" });
            var legacyMsgDirectories = new List<string>();
            legacyMsgDirectories.Add("chrome");
            DeleteLegacyDirectories(messageDirectory, legacyMsgDirectories);

            // isFirst puts a separator between entries only; with no jars, the result is just two
            // quote characters.
            bool isFirst = true;
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("\"");

            foreach (var path in paths)
            {
                if (isFirst)
                    isFirst = false;

                else
                    stringBuilder.Append(";");

                stringBuilder.Append(path);
            }
            stringBuilder.Append("\"");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// GetFiles with the exact name as the pattern; First throws when nothing matches. That
        /// exception, like a failed delete, is logged at debug level, and the loop moves on to the
        /// next name.
        /// </summary>
        private void DeleteDuplicates(string processorDirectory, List<string> duplicates)
        {
            foreach (string duplicate in duplicates)
            {
                try
                {
                    string path = Directory.GetFiles(processorDirectory, duplicate + ".jar").First();
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        _logger.Info("File deleted: " + path);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Debug("Error deleting file " + duplicate + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Same steps as DeleteDuplicates, but for .class files; a missing folder makes GetFiles
        /// throw, which is logged once per element.
        /// </summary>
        private void DeleteLegacyClasses(string processorDirectory, List<string> legacyElements)
        {
            foreach (string legacyElement in legacyElements)
            {
                try
                {
                    string path = Directory.GetFiles(processorDirectory, legacyElement + ".class").First();
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        _logger.Info("File deleted: " + path);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Debug("Error deleting file " + legacyElement + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes each named subfolder recursively, with all its contents. A name that is not
        /// found makes First throw and is only logged at debug level.
        /// </summary>
        private void DeleteLegacyDirectories(string processorDirectory, List<string> legacyElements)
        {
            foreach (string legacyElement in legacyElements)
            {
                try
                {
                    string path = Directory.GetDirectories(processorDirectory, legacyElement).First();
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                        _logger.Info("Directory deleted: " + path);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Debug("Error deleting directory " + legacyElement + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Checks the enable and mode gate again when the delay ends. A component that exits while
        /// the agent is disabled or the mode is Disconnected or Upgrading is not restarted, and its
        /// entry stays null.
        /// </summary>
        private void RestartProcess(AppType package)
        {
            var mode = _listener.GetGenericConfiguration().WorkingMode;
            if (!AgentEnabled || mode is AgentParametersDto_workingMode.Disconnected || mode is AgentParametersDto_workingMode.Upgrading)
                return;

            var process = StartProcess(package);

            if (!pelvatorAppsDictionary.ContainsKey(package))
                pelvatorAppsDictionary.Add(package, process);
            else
                pelvatorAppsDictionary[package] = process;
        }

        /// <summary>
        /// Turns configuration flags into the strings "True" or "False" that the component builders
        /// take. Example: OfflineMode set, DeepTrace unset and a ClientAgentMode working mode give
        /// offlineMode "True", deepTrace "False" and clientAgentMode "True". An AppType without a
        /// case yields null.
        /// </summary>
        private PelvatorComponentArg PreparePelvatorPackage(RemoteConfigurationListener listener, SupervisorConfiguration configuration, AppType appType)
        {
            AgentParametersDto remoteConf = listener.GetGenericConfiguration();
            Network conf = configuration.network;

            string offlineMode = "False";
            string deepTrace = "False";
            string clientAgentMode = "False";

            switch (appType)
            {
                case AppType.JAVA:
                    {
                        if (conf.OfflineMode)
                            offlineMode = "True";

                        if (conf.DeepTrace)
                            deepTrace = "True";

                        if (remoteConf.WorkingMode.Equals(AgentParametersDto_workingMode.ClientAgentMode))
                            clientAgentMode = "True";

                        string lastLogon = GetLastLogon();

                        return PelvatorComponentBuilder.BuildProcessorJava(conf.Storage, conf.BaseUrl, conf.ServerUrl, conf.AdminUrl, offlineMode, deepTrace, clientAgentMode, lastLogon);
                    }
                case AppType.RECORDER:
                    {
                        // A null LogLevel falls back to the DEBUG enum name.
                        string recorderLogLevel = listener.GetGenericConfiguration().LogLevel is null ?
                            AgentParametersDto_logLevel.DEBUG.ToString() :
                            listener.GetGenericConfiguration().LogLevel.ToString();

                        return PelvatorComponentBuilder.BuildRecorder(recorderLogLevel);
                    }
                case AppType.RECORDER_ADMIN:
                    {
                        return PelvatorComponentBuilder.BuildRecorderAdmin(listener.GetGenericConfiguration().LogLevel.ToString());
                    }
                case AppType.PELVATOR_OCR:
                    {
                        return PelvatorComponentBuilder.BuildPelvatorOcr();
                    }
            }

            return null;
        }

        /// <summary>
        /// WaitForExit has no timeout, so the caller blocks until the process is gone; any
        /// exception is logged and swallowed.
        /// </summary>
        private void KillProcessTree(Process process)
        {
            try
            {
                _logger.Info($"Terminating {process.ProcessName}, pid: {process.Id}");
                process.Kill();
                process.WaitForExit();
            }
            catch (Exception e)
            {
                _logger.Error($"Unable to kill process: {e.Message}");
            }
        }

        /// <summary>
        /// Looks processes up by name alone, without the executable-path check used for Java, and
        /// kills only the first one returned; with no match, it returns after logging.
        /// </summary>
        private void KillOrphanLowLevelProcess(string processName)
        {
            _logger.Info("Check if there is orphan " + processName + " proces");
            var processes = Process.GetProcessesByName(processName);

            if (processes.Length < 1)
                return;
            _logger.Info($"killing Orphan {processName} process {processes[0].Id}");
            processes[0].Kill();
        }

        /// <summary>
        /// Order: the pid-file Java first, then every matching javaw by name, then the two
        /// low-level components by process name. An exception in any step skips the remaining steps
        /// and is discarded.
        /// </summary>
        private void TerminateOrphanProcesses()
        {
            try
            {
                KillOrphanJavaProcess();

                KillAllJava();

                KillOrphanLowLevelProcess("ZenveRa");
                KillOrphanLowLevelProcess("PelvatorOcr");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Defaults to false, so nothing starts and CheckComponentsRunning returns true until
        /// SetAgentEnabled(true) is called.
        /// </summary>
        private bool AgentEnabled;
        /// <summary>
        /// Shared with the named-pipe decoders built in the constructor: the decoders update them,
        /// and CheckComponentsRunning reads and resets them.
        /// </summary>
        private HearbeatProvider processorHeartbeat;
        private HearbeatProvider recorderHeartbeat;
        private ProcessorStatusProvider processorStatusProvider;
        private NamedPipeStatusServer processorStatusNamedPipe;
        private NamedPipeStatusServer recorderStatusNamedPipe;

        /// <summary>
        /// Built once in the constructor and read by every later start and restart.
        /// </summary>
        private PelvatorComponentArg JavaAppParam;
        private PelvatorComponentArg RecorderAppParam;
        private PelvatorComponentArg PelvatorOcrAppParam;

        /// <summary>
        /// Main class that StartJava appends when the built arguments do not already contain it.
        /// </summary>
        private const string javaPackage = "com.pelvator.ai.client.ZenveRa";
        /// <summary>
        /// Holds one entry per started AppType. A value is null between a child's exit and its
        /// restart, and after Cleanup. It is written from the caller's thread and also from Exited
        /// handlers and restart continuations.
        /// </summary>
        private Dictionary<AppType, Process> pelvatorAppsDictionary = new Dictionary<AppType, Process>();
        private Thread _thread;
        private readonly ILogger _logger;
        /// <summary>
        /// Its token governs the restart delay in ProcessTerminated.
        /// </summary>
        private CancellationTokenSource _cancellation;

        private readonly RemoteConfigurationListener _listener;
        private readonly Powershell _powershell;

        /// <summary>
        /// Pass count for KillOrphanJavaProcess and KillAllJava; waitInterval is the per-process
        /// WaitForExit limit in milliseconds, 10 seconds.
        /// </summary>
        private int maxRetries = 5;
        private int waitInterval = 10000;

    }
}
