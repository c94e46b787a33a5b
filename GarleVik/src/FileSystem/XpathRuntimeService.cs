using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using PelvatorBrowser.models.urlProviders;
using GarleVik.KiotaModels.Models;
using GarleVik.Log;
using GarleVik.Network;
using GarleVik.Utils;
using GarleVik.Version;
using Newtonsoft.Json;
using ILogger = GarleVik.Log.ILogger;

namespace GarleVik.FileSystem
{
    /// <summary>
    /// Polls the dynamic xpath endpoint once at construction and then hourly, replacing
    /// BrowserConditions whenever the server answers 200 OK.
    /// </summary>
    public class XpathRuntimeService
    {
        private const string HostName = "host-name";
        private const string UserName = "user-name";
        private const string AgentVersion = "agent-version";
        private readonly string _dynamicXpathEndpoint;
        /// <summary>
        /// Static, so constructing a second instance replaces the timer reference held for the
        /// first one.
        /// </summary>
        private static Timer _xpathConfigTimer;
        private int _lastHashcode;
        private ILogger _logger;
        private Dictionary<string, PelvatorDynamic> _browserConditions;
        public Dictionary<string, PelvatorDynamic> BrowserConditions => _browserConditions;

        public XpathRuntimeService(string url, ILogger logger, int lastHashcode,
            Dictionary<string, PelvatorDynamic> browserConditions)
        {
            _logger = logger;
            _dynamicXpathEndpoint = url + "/config/api/agent/dynamic-xpath-configuration";
            _lastHashcode = lastHashcode;
            _browserConditions = browserConditions;
            // A zero due time makes the first fetch start right away on a thread-pool thread, so
            // the hash and conditions above are stored first.
            _xpathConfigTimer = new Timer(XpathConfigTimer_Elapsed, null, TimeSpan.Zero, TimeSpan.FromMinutes(60));
            logger.Debug("Get xpaths Enabled");
        }
        
        private void XpathConfigTimer_Elapsed(object state)
        {
            GetXpathConfig();
        }

        /// <summary>
        /// Any failure in building headers, calling or deserializing is logged and swallowed, so
        /// the previous conditions and hash stay in effect until the next tick.
        /// </summary>
        private void GetXpathConfig()
        {
            try
            {
                var url = "";
                var username = GetUsername();
                var headers = new Dictionary<string, string>()
                {
                    { HostName, Environment.MachineName },
                    { UserName, username },
                    { AgentVersion, GetAgentVersion() }
                };

                // A hash of zero means no known configuration, so the full configuration is
                // requested; otherwise the last hash is sent so the server can compare it with its
                // current one.
                if (_lastHashcode == 0)
                {
                    url = this._dynamicXpathEndpoint;
                }
                else
                {
                    url = this._dynamicXpathEndpoint + "?hashCode=" + _lastHashcode;
                }
                
                _logger.Debug("Get xpaths,url=" +
                              url +
                              "]");
                var httpResponse = RestCaller.Call<AgentDynamicXpathResponse>(url, out var jsonResponse,
                    headers);

                // Only a 200 response replaces the conditions; any other status keeps the current
                // dictionary and hash.
                if (HttpStatusCode.OK.Equals(httpResponse))
                {
                    _browserConditions =
                        JsonConvert.DeserializeObject<Dictionary<string, PelvatorDynamic>>(jsonResponse
                            ?.XpathDynamicConfiguration);
                    // A missing response body resets the hash to zero, which makes the next poll
                    // request the full configuration again.
                    _lastHashcode = jsonResponse?.HashCode ?? default;
                }
            }
            catch (Exception e)
            {
                _logger.Error("Cannot fetch xpaths,error=" +
                              e.Message +
                              "]");
            }
        }

        private String GetAgentVersion()
        {
            try
            {
                return VersionProvider.VersionWithDots;
            }
            catch (Exception e)
            {
                _logger.Error("Unable to GetAgentVersion " + e.Message);
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Keeps only the part after the last backslash, so "DOMAIN\\jdoe" is sent as "jdoe".
        /// </summary>
        private String GetUsername()
        {
            try
            {
                return WindowsIdentity.GetCurrent().Name.Split('\\').Last();
            }
            catch (Exception e)
            {
                _logger.Error("Unable to GetUsername " + e.Message);
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Only seeds the hash before a first value is known; a hash already set by a fetch is
        /// never overwritten here.
        /// </summary>
        public void SetHashCodeIfZero(int hash)
        {
            if (_lastHashcode == 0)
            {
                _lastHashcode = hash;
            }
        }

        /// <summary>
        /// Hides object.GetHashCode and returns the server configuration hash, not an identity hash
        /// of this object.
        /// </summary>
        public int GetHashCode()
        {
            return _lastHashcode;
        }
    }
}
