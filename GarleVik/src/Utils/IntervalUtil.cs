namespace GarleVik.Utils
{
    public static class IntervalUtil
    {
        /// <summary>
        /// The health-monitoring shipping interval wins; the CPU one stands in when it is absent.
        /// </summary>
        public static int? ResolverInterval(int? cpuShippingSec, int? hmShippingSec)
        {
            return hmShippingSec ?? cpuShippingSec;
        }
    }
}
