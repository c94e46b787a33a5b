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
            var decoder = Encoding.UTF8.GetDecoder();
            // Each pass reads up to 1024 bytes. A message ends where its top-level JSON object
            // closes, however the reads split or join the messages.
            while (true)
            {
                // When the pipe is missing or the client has gone, this blocks in Connect until a
                // client arrives. A failed connect is simply retried. A new client starts afresh.
                if (_pipe?.IsConnected != true)
                {
                    _logger.Info("Pipe disconnected");
                    if (!Connect()) continue;
                    messageBuilder.Clear();
                    decoder.Reset();
                }
                var buffer = new byte[1024];
                var read = _pipe!.Read(buffer, 0, buffer.Length); // Don't forget this is a 2-way stream. You can also write to named pipes
                // The decoder keeps a multibyte character that the 1024 boundary splits for the next read.
                var chunk = new char[decoder.GetCharCount(buffer, 0, read)];
                decoder.GetChars(buffer, 0, read, chunk, 0);
                messageBuilder.Append(chunk);

                int end;
                while ((end = EndOfMessage(messageBuilder)) > 0)
                {
                    var message = messageBuilder.ToString(0, end);
                    // The message leaves the builder whether or not parsing succeeds, so one
                    // malformed message does not corrupt the next.
                    messageBuilder.Remove(0, end);
                    try
                    {
                        // A null result is dropped without sending anything.
                        this._config = JsonConvert.DeserializeObject<Configuration>(message);

                        if(_config != null)
                        {
                            SendMessage(_config?.GetJObject());
                        }
                    }
                    catch (Exception)
                    {
                        _logger.Error($"Cant process msg : {message}");
                    }
                    finally
                    {
                        Thread.Sleep(1);
                    }
                }
            }
        }

        /// <summary>
        /// Length of the first whole JSON object or array in the text, or -1 while it is still
        /// open. Brackets inside strings do not count; a stray closing bracket ends a message, and
        /// text outside any object or array, such as null, is a message of its own.
        /// </summary>
        private static int EndOfMessage(StringBuilder text)
        {
            int depth = 0;
            bool inString = false, escaped = false, outside = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (escaped) escaped = false;
                else if (inString && c == '\\') escaped = true;
                else if (c == '"') inString = !inString;
                else if (inString) continue;
                else if (c == '{' || c == '[') { if (depth++ == 0 && outside) return i; }
                else if ((c == '}' || c == ']') && --depth <= 0) return i + 1;
                if (depth == 0 && !char.IsWhiteSpace(c)) outside = true;
            }
            return -1;
        }

        public void Dispose()
        {
            if (this._pipe != null)
            {
                this._pipe.Close();
                this._pipe.Dispose();
            }
        }

        /// <summary>
        /// This blocks until a client connects. After an IOException it waits 2 s, disconnects and
        /// waits again. Any other exception, also one from creating the pipe, gives false after a
        /// 2 s pause.
        /// </summary>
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
            // for both buffer sizes so the defaults apply. FirstPipeInstance refuses the name when
            // another process already holds a pipe of it, so clients never reach a foreign pipe.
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
