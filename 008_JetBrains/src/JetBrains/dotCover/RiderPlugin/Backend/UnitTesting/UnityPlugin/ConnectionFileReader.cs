/*
 * Reads a process id and a port from the first two comma-separated fields of a text file.
 */
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin
{
    internal static class ConnectionFileReader
    {
        public static bool TryReadConnectionFile(FileSystemPath filePath, out int unityServicePid, out int unityServicePort)
        {
            unityServicePid = 0;
            unityServicePort = 0;
            var connectionFileLines = filePath.ReadAllText2().Text.Split(',');
            if (connectionFileLines.Length < 2)
                return false;
            // For "1234,5600" this yields 1234 and 5600, and extra fields are ignored; if only the
            // port fails to parse, the parsed pid stays set while the method returns false.
            return int.TryParse(connectionFileLines[0], out unityServicePid) &&
                int.TryParse(connectionFileLines[1], out unityServicePort) ;
        }
    }
}
