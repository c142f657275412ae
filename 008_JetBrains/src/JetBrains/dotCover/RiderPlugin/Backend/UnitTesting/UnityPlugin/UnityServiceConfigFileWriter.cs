/*
 * Serializes the coverage service's configuration parameters as JSON into the given file, using
 * default Newtonsoft.Json settings.
 */
using JetBrains.dotCover.UnityService.Parameters;
using JetBrains.Util;
using Newtonsoft.Json;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin
{
    internal static class UnityServiceConfigFileWriter
    {
        public static void Write(FileSystemPath configFilePath, UnityServiceConfigParameters configParameters)
        {
            var serializer = new JsonSerializer();
            // Disposal at method exit flushes the JSON writer and then closes the file stream.
            using var streamWriter = new System.IO.StreamWriter(configFilePath.OpenFileForWriting());
            using var writer = new JsonTextWriter(streamWriter);

            serializer.Serialize(writer, configParameters);
        }
    }
}
