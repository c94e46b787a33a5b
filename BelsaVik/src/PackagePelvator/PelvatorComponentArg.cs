using GarleVik.Configuration.RuntimeConfiguration;

namespace BelsaVik.PackagePelvator;

/// <summary>
/// A component to start: the configuration's component entry, with its arguments built as the
/// constant parameters followed by each static parameter formatted by the pattern ({0} key, {1} value).
/// </summary>
public class PelvatorComponentArg : ConfigurationComponent
{
    public string Workdir
    {
        get => WorkingDirectory;
        set => WorkingDirectory = value;
    }

    public string BuildProcessArgParameters()
    {
        var args = new List<string>(ConstParameters ?? new List<string>());
        foreach (var parameter in StaticParameters ?? new List<Parameter>())
        {
            args.Add(string.Format(ParamConstructPattern, parameter.Key, parameter.Value));
        }
        return string.Join(" ", args);
    }
}
