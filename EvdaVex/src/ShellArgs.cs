namespace EvdaVex
{
    /// <summary>
    /// The flags of one run, as the root command's handler parsed them.
    /// </summary>
    public class ShellArgs
    {
        public bool PelvatorStop { get; set; }
        public bool PelvatorStart { get; set; }
        public bool PelvatorEnableTasks { get; set; }
        public bool PelvatorAgentDisabled { get; set; }
        public bool PelvatorForceStart { get; set; }
        public bool PromtailStop { get; set; }
        public bool PromtailStart { get; set; }
        public bool Uninstall { get; set; }
        public bool UpdateUserSpace { get; set; }
        public bool PelvatorStartNoPerfGuard { get; set; }
        public bool BootstrapperStop { get; set; }
        public bool PelvatorUserStopNoPerfGuard { get; set; }
        public bool UpdaterStopUser { get; set; }
        public bool UpdaterStop { get; set; }
        public bool PelvatorUserStartNoPerfGuard { get; set; }
        public bool PelvatorStopNoPerfGuard { get; set; }
        public bool ForceReset { get; set; }
        public bool SetProxy { get; set; }
        public bool RegisterTasks { get; set; }
        public bool WriteLogin { get; set; }
        public bool UacChecker { get; set; }
        public string AdminUrl { get; set; }
        public string ServerUrl { get; set; }
        public string BaseUrl { get; set; }
        public string OnlineMode { get; set; }
        public string ChromePluginInstall { get; set; }
        public string EdgePluginInstall { get; set; }
        public string FirefoxPluginInstall { get; set; }
        public string WorkDir { get; set; }
        public string Storage { get; set; }
    }
}
