using GarleVik.FileSystem;
using GarleVik.Log;

namespace NorbeVo.Update;

/// <summary>
/// Installs the user-space components (processor, recorder, supervisor, OCR, logger) from the unzipped
/// installer (parentDir/&lt;installer without .zip&gt;) into the user's application folder; the admin_
/// folders are SelfUpdate's.
/// </summary>
public class ComponentUpdate : UpdateBase
{
    private static readonly string[] ComponentFolders = { "processor", "recorder", "supervisor", "PelvatorOcr", "logger" };
    private readonly string _userAppDir;
    private readonly string _sourceDir;

    public ComponentUpdate(ILogger logger, string userAppDir, string installerName, string parentDir) : base(logger)
    {
        _userAppDir = userAppDir;
        _sourceDir = Path.Combine(parentDir, Path.GetFileNameWithoutExtension(installerName));
    }

    public override bool Prepare()
    {
        if (!Directory.Exists(_sourceDir))
        {
            _logger.Error("Unzipped installer not found: " + _sourceDir);
            return false;
        }
        Directory.CreateDirectory(_userAppDir);
        return true;
    }

    public override bool Update()
    {
        var installed = true;
        foreach (var component in ComponentFolders)
        {
            var source = Directory.GetDirectories(_sourceDir, component, SearchOption.AllDirectories)
                .FirstOrDefault(d => !Path.GetRelativePath(_sourceDir, d).ToLower().Contains("admin_"));
            if (source == null)
            {
                _logger.Error($"Component {component} not found in {_sourceDir}");
                installed = false;
                continue;
            }
            _logger.Info($"Install {component} from {source} to {_userAppDir}");
            Files.CopyAll(new DirectoryInfo(source), new DirectoryInfo(Path.Combine(_userAppDir, component)), _logger);
        }
        return installed;
    }
}
