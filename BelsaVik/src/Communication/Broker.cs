using System;
using NetMQ;
using NetMQ.Sockets;

namespace BelsaVik.Communication
{
    public class Broker: IDisposable
    {
        private readonly uint subPort;
        private readonly uint pubPort;
        private readonly XPublisherSocket _subscribers;
        private readonly XSubscriberSocket _publishers;
        private NetMQPoller _poller;

        public uint SubscriberPort => subPort;

        public uint PublisherPort => pubPort;

        /// <summary>
        /// Publishers connect to the pub port, subscribers to the sub port. Throws when either port
        /// is taken.
        /// </summary>
        public Broker(uint sub, uint pub)
        {
            subPort = sub;
            pubPort = pub;
            _subscribers = new XPublisherSocket();
            _publishers = new XSubscriberSocket();
            try
            {
                _subscribers.Bind($"tcp://127.0.0.1:{sub}");
                _publishers.Bind($"tcp://127.0.0.1:{pub}");
            }
            catch
            {
                _subscribers.Dispose();
                _publishers.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Forwards messages and subscriptions between the two ports on the poller's own thread.
        /// </summary>
        public void Serve()
        {
            _poller = new NetMQPoller { _publishers, _subscribers };
            new Proxy(_publishers, _subscribers, null, _poller).Start();
            _poller.RunAsync();
        }

        public void Terminate()
        {
            if (_poller?.IsRunning == true)
            {
                _poller.Stop();
            }
        }
        
        public void Dispose()
        {
            Terminate();
            _poller?.Dispose();
            _subscribers.Dispose();
            _publishers.Dispose();
        }
    }
}
