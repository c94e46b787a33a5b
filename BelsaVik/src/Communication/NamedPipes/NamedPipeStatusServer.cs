using System.IO.Pipes;
using BelsaVik.Communication.Decoders;
using GarleVik.Log;
using GarleVik.Utils;

namespace BelsaVik.Communication.NamedPipes;

/// <summary>
/// Serves one component's status pipe, "&lt;pipeName&gt;_&lt;Sha256(domain\user)&gt;", on a background
/// thread: one client at a time, one message per line, each line handed to the decoder.
/// </summary>
public class NamedPipeStatusServer
{
    private readonly ILogger _logger;
    private readonly string _pipeName;
    private readonly HearbeatDecoder _decoder;
    private readonly Thread _thread;

    public NamedPipeStatusServer(ILogger logger, string pipeName, HearbeatDecoder decoder)
    {
        _logger = logger;
        _pipeName = pipeName + "_" + StringUtils.Sha256Hash(Environment.UserDomainName + "\\" + Environment.UserName);
        _decoder = decoder;
        _thread = new Thread(Serve) { IsBackground = true };
        _thread.Start();
    }

    private void Serve()
    {
        while (true)
        {
            try
            {
                using var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut);
                pipe.WaitForConnection();
                _logger.Info($"Client connected to pipe {_pipeName}");
                using var reader = new StreamReader(pipe);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line))
                        continue;
                    try
                    {
                        _decoder.Decode(line);
                    }
                    catch (Exception exception)
                    {
                        _logger.Error($"Cannot decode message from pipe {_pipeName}: {line}, {exception.Message}");
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.Error($"Error on pipe {_pipeName}: {exception.Message}");
                Thread.Sleep(2000);
            }
        }
    }
}
