/*
 * Picks loopback ports for a Broker by trying consecutive pairs from 8000 upward, with the
 * subscriber port even and the publisher port the next number, and returns the first broker that
 * constructs. It returns null if every pair below 9000 fails.
 */
using System;
using GarleVik.Log;
using GarleVik.Utils;

namespace BelsaVik.Communication
{
    public static class BrokerProvider
    {
        private const uint StartPortPool = 8000;
        private const uint EndPortPool = 9000;

        public static Broker ConstructBroker()
        {
            Broker broker = null;

            for (uint i = StartPortPool; i < EndPortPool; i += 2)
            {
                try
                {
                    broker = new Broker(i, i + 1);
                }
                catch (Exception exception)
                {
                    broker = null;
                    continue;
                }

                break;

            }
            return broker;
        }
    }
}
