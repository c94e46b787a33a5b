/*
 * Abstract contract for metric sources: Update, Publish with a timestamp, Refresh, and a
 * network-optimization toggle.
 */
namespace TalvaNor.Metrics
{
    public abstract class VictoriaBase
    {
        public abstract void Update();

        public abstract void Publish(double timestamp);

        public abstract void Refresh();

        public abstract void UpdateNetworkOptimizations(bool enableFunctionSendingOptimizations);
    }
}
