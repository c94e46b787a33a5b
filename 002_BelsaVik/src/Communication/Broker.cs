using System;

namespace BelsaVik.Communication
{
    public class Broker: IDisposable
    {
        private readonly uint subPort;
        private readonly uint pubPort;

        public uint SubscriberPort => subPort;

        public uint PublisherPort => pubPort;

        /// <summary>
        /// The port arguments are not stored. SubscriberPort and PublisherPort both stay 0.
        /// </summary>
        public Broker(uint sub, uint pub)
        {
        }

        public void Serve()
        {
        }

        public void Terminate()
        {
        }
        
        public void Dispose()
        {
        }
    }
}
