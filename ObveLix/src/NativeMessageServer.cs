/*
 * Sends text messages to a per-user named pipe, each followed by the three characters $*^ as a
 * delimiter. Send only queues the text. A timer drains the queue every 100 ms and writes each
 * message to the pipe, reconnecting first when no client is attached. The constructor blocks in
 * Connect until a client connects or creating the pipe fails, and only then starts the timer.
 */
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using GarleVik.Log;
using GarleVik.Utils;
using PelvatorNativeMessagingHost;
using Environment = System.Environment;

namespace ObveLix
{
    public class NativeMessageServer : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _pipeName;
        private NamedPipeServerStream? _pipe;
        private Configuration? _config;

        private System.Threading.Timer? _timer;

        /// <summary>
        /// The queue is static, so every instance of this class shares it, and any instance's timer
        /// can write a message that was queued through another instance.
        /// </summary>
        private static ConcurrentQueue<string> _messageQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// Lets only one timer callback of this instance drain the queue at a time, so ticks that
        /// overlap do not interleave writes on the pipe.
        /// </summary>
        private readonly object _processQueueLock = new object();
        private Thread? _readingThread;

        #region Config model and json parsing
        public Configuration? Config { get { return _config; } }

        #endregion

        #region Launch, read info from the plugin and start the server 

        public NativeMessageServer(ILogger logger, string name)
        {
            this._logger = logger;

            var userEscaped = StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName);
            this._pipeName = name + userEscaped;
            _logger.Info("Starting native message server");
            // Connect blocks until a client connects. It gives false after a 2 s pause when it
            // throws anything other than IOException. The result is ignored, and StartProcessing
            // runs either way.
            Connect();
            StartProcessing();
        }

        public void Send(string data)
        {
            // NUL characters are stripped before the text is queued, so "a\0b" is queued as "ab".
            var cleanedData = data.Replace("\0", string.Empty);
            _messageQueue.Enqueue(cleanedData);
        }

        public void Dispose()
        {
            if (this._pipe != null)
            {
                this._pipe.Close();
                this._pipe.Dispose();
            }
        }

        public void StartProcessing()
        {
            // Due time 0 makes the first tick run at once. Later ticks follow every 100 ms on a
            // thread-pool thread.
            _timer = new System.Threading.Timer(ProcessQueue, null, 0, 100);
        }

        private void ProcessQueue(object? state)
        {
            // A tick that finds the previous one still draining skips its turn instead of waiting.
            if (Monitor.TryEnter(_processQueueLock))
            {
                try
                {
                    // The loop also sends messages queued while it runs, so one tick can send a
                    // burst.
                    while (!_messageQueue.IsEmpty)
                    {
                        if (_messageQueue.TryDequeue(out var message))
                        {

                            if (_pipe?.IsConnected != true)
                            {
                                // When reconnecting fails the tick ends. Returning inside try
                                // still runs finally, so the lock is released and the next tick
                                // tries again.
                                if (!Connect()) return;
                            }
                            // A new StreamWriter is created for each message. It is never
                            // disposed, because disposing it would close the pipe.
                            var writer = new StreamWriter(_pipe!);
                            writer.Write(message);
                            // Byte mode keeps no message boundaries, so this marker is what
                            // separates one message from the next in the stream.
                            writer.Write("$*^");
                            writer.Flush();
                        }
                    }
                }
                catch (Exception e)
                {
                    // A write error ends the tick. Messages still queued wait for the next tick.
                    _logger.Error("mesage publish exception : " + e.Message + " and stack " + e.StackTrace);
                }
                finally
                {
                    Monitor.Exit(_processQueueLock);
                }
            }
        }

        private bool Connect()
        {
            try
            {
                if (_pipe == null)
                {
                    _logger!.Info("Create named pipe: " + _pipeName);
                    InitNamedPipe();
                }

                while (true)
                {
                    try
                    {
                        _logger!.Info(_pipeName + " pipe wait");
                        _pipe!.WaitForConnection();
                        _logger!.Info(_pipeName + " pipe connected");
                        break;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(2000);
                        // After an IOException the wait pauses 2 s, disconnects and starts again.
                        _pipe?.Disconnect();
                    }
                }

                return true;
            }
            catch (System.Exception)
            {
                Thread.Sleep(2000);
                return false;
            }
        }

        private void InitNamedPipe()
        {
            // Up to 5 instances, byte mode and default buffer sizes. FirstPipeInstance makes
            // creation fail when the name is already held, and Connect then reports false.
            this._pipe = NamedPipeServerStreamAcl.Create(
                _pipeName,
                PipeDirection.InOut,
                5,
                PipeTransmissionMode.Byte,
                PipeOptions.FirstPipeInstance,
                0,
                0,
                CreatePipeSecurity());
        }

        /// <summary>
        /// The access list holds three allow rules with full control: the current user, LocalSystem
        /// and the built-in Administrators group.
        /// </summary>
        private static PipeSecurity CreatePipeSecurity()
        {
            var security = new PipeSecurity();
            using (var identity = WindowsIdentity.GetCurrent())
            {
                security.AddAccessRule(new PipeAccessRule(identity.User!, PipeAccessRights.FullControl, AccessControlType.Allow));
            }
            security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            security.AddAccessRule(new PipeAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null), PipeAccessRights.FullControl, AccessControlType.Allow));
            return security;
        }
        #endregion
    }
}
