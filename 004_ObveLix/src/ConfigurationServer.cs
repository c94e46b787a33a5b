using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

using GarleVik.Log;
using GarleVik.Utils;

using PelvatorNativeMessagingHost;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Console = System.Console;
using Environment = System.Environment;

namespace ObveLix
{
    /// <summary>
    /// Reads configuration from the desktop app over a per-user named pipe and forwards each parsed
    /// configuration to the browser on standard output.
    /// </summary>
    public class ConfigurationServer : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _pipeName;
        private NamedPipeServerStream? _pipe;
        private Configuration? _config;

        private int counter;

        #region Config model and json parsing
        public Configuration? Config { get { return _config; } }

        #endregion

        #region Launch, read info from the plugin and start the server 

        public ConfigurationServer(ILogger logger, string name)
        {
            this._logger = logger;

            // The pipe name carries a SHA-256 of domain and user name, so each Windows user gets a
            // distinct pipe while using the same prefix.
            var userEscaped = StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName);
            this._pipeName = name + userEscaped;
            _logger.Info("Starting configuration server");
            StartReading();
        }

        private Thread? _readingThread;
        /// <summary>
        /// Reading runs on a background thread so the constructor returns at once and the thread
        /// never keeps the process alive on exit.
        /// </summary>
        private void StartReading()
        {
            _readingThread = new Thread(Read);
            _readingThread.IsBackground = true;
            _readingThread.Start();
        }

        private void Read()
        {
            StringBuilder messageBuilder = new StringBuilder();
            // Each pass reads up to 1024 bytes. A full buffer is taken to mean that more of the
            // same message follows, and any shorter read ends the message.
            while (true)
            {
                // When the pipe is missing or the client has gone, this blocks in Connect until a
                // client arrives. A failed connect is simply retried.
                if (_pipe?.IsConnected != true)
                {
                    _logger.Info("Pipe disconnected");
                    if (!Connect()) continue;
                }
                var buffer = new byte[1024];
                var read = _pipe!.Read(buffer, 0, buffer.Length); // Don't forget this is a 2-way stream. You can also write to named pipes
                var chunk = Encoding.UTF8.GetString(buffer, 0, read);

                // A message whose length is an exact multiple of 1024 is not parsed until a later
                // shorter read arrives. UTF-8 decoding per chunk can also split a multibyte
                // character at the 1024 boundary.
                if (read == 1024)
                {
                    messageBuilder.Append(chunk);
                }
                else
                {
                    messageBuilder.Append(chunk);
                    try
                    {
                        // A null result, for example from empty JSON text, is dropped without
                        // sending anything.
                        this._config = JsonConvert.DeserializeObject<Configuration>(messageBuilder.ToString());

                        if(_config != null)
                        {
                            SendMessage(_config?.GetJObject());
                        }
                    }
                    catch (Exception)
                    {
                        _logger.Error($"Cant process msg : {messageBuilder}");
                    }
                    finally
                    {

                        // The builder is reset whether or not parsing succeeded, so one malformed
                        // message does not corrupt the next.
                        messageBuilder = new StringBuilder();
                        Thread.Sleep(1);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (this._pipe?.IsConnected ?? false)
            {
                this._pipe.Close();
                this._pipe.Dispose();
            }
        }

        /// <summary>
        /// This blocks until a client connects. After an IOException it waits 2 s, disconnects and
        /// waits again. Any other exception gives false after a 2 s pause.
        /// </summary>
        private bool Connect()
        {
            if (_pipe == null)
            {
                _logger!.Info("Create named pipe: " + _pipeName);
                InitNamedPipe();
            }

            try
            {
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
                        _pipe?.Disconnect();
                    }
                }

                return true;
            }
            catch (System.Exception e)
            {
                Thread.Sleep(2000);
                this._logger.Error($"Couldn't connect to Pipe {e}");
                return false;
            }
        }

        /// <summary>
        /// Only every 60th message is logged, which keeps the log small when configuration is
        /// pushed often.
        /// </summary>
        private void SendMessage(JObject? data)
        {
            if (counter >= 60)
            {
                counter = 0;
                _logger.Debug($"Sending Message config to plugin:" + JsonConvert.SerializeObject(data!));
            }
            counter++;
            // Browser native messaging framing is a 4-byte little-endian length followed by UTF-8
            // JSON. For 300 bytes the prefix is 2C 01 00 00.
            var encodedData = Encoding.UTF8.GetBytes(data!.ToString(Formatting.None));
            var stdout = Console.OpenStandardOutput();
            stdout.WriteByte((byte)((encodedData.Length >> 0) & 0xFF));
            stdout.WriteByte((byte)((encodedData.Length >> 8) & 0xFF));
            stdout.WriteByte((byte)((encodedData.Length >> 16) & 0xFF));
            stdout.WriteByte((byte)((encodedData.Length >> 24) & 0xFF));
            stdout.Write(encodedData, 0, encodedData.Length);
            stdout.Flush();
        }

        private void InitNamedPipe()
        {
            // This allows up to 5 server instances with the same name, in byte mode, and passes 0
            // for both buffer sizes so the defaults apply.
            this._pipe = NamedPipeServerStreamAcl.Create(
                _pipeName,
                PipeDirection.InOut,
                5,
                PipeTransmissionMode.Byte,
                PipeOptions.None,
                0,
                0,
                CreatePipeSecurity());
        }

        /// <summary>
        /// Full control is granted to the current user, LocalSystem and the built-in Administrators
        /// group.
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
