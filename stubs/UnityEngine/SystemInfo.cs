// Stand-in for Unity's UnityEngine.SystemInfo and UnityEngine.DeviceType: the game runs as its Android build (see
// Application.platform), so a handheld device; names and the OS are the machine's own; no graphics device (nothing
// is rendered here).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum DeviceType
    {
        Handheld = 1
    }

    public sealed class SystemInfo
    {
        private static string s_DeviceUniqueIdentifier;

        public static string deviceModel
        {
            get { return "StandIn"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        // Stable per machine: a SHA-1 of the machine id (or of the machine name where there is none), as hex.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceUniqueIdentifier == null)
                {
                    string machineId = Environment.MachineName;
                    try
                    {
                        if (File.Exists("/etc/machine-id"))
                        {
                            machineId = File.ReadAllText("/etc/machine-id").Trim();
                        }
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    s_DeviceUniqueIdentifier = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(machineId))).ToLowerInvariant();
                }
                return s_DeviceUniqueIdentifier;
            }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "NULL 1.0 [1.0]"; }
        }

        public static int graphicsShaderLevel
        {
            get { return 0; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); }
        }
    }
}
