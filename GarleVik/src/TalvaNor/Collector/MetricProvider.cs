/*
 * Choice between two metric providers, with implicit values zero and one.
 */
namespace TalvaNor.Collector;

public enum MetricProvider
{
    PROMETHEUS,
    VICTORIA
}
