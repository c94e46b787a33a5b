using GarleVik;
using GarleVik.Log;

namespace NorbeVo.Installer
{
    public class Installer
    {
        private static Installer _installer;

        public static Installer Instance
        {
            get
            {
                if (_installer == null)
                {
                    throw new InvalidOperationException("Object not created yet");
                }

                return _installer;
            }
        }

        public Installer(string installerPath, ILogger logger)
        {
            _installer = this;
        }
    }
}
