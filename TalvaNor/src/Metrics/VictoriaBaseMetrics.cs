using GarleVik.Configuration;
using GarleVik.Log;

namespace TalvaNor.Metrics;

/// <summary>
/// Base of the per-resource metrics: the threshold a value must pass, the names of the total and
/// "other" records, and the health-monitoring flags the program sets for all of them. A flag left
/// null publishes.
/// </summary>
public abstract class VictoriaBaseMetrics : VictoriaBase
{
    public static HmPelvatorMetricOptions HmOptions = new();

    protected int _threshold;

    protected string ResourceTotalName => "Total";
    protected string OtherTotalName => "Other";

    protected VictoriaBaseMetrics(ILogger logger)
    {
    }

    protected VictoriaBaseMetrics(ILogger logger, int threshold) : this(logger)
    {
        _threshold = threshold;
    }
}
