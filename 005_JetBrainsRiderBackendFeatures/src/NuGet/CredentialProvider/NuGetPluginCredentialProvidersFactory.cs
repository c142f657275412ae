/*
 * Builds NuGet's secure plugin credential providers synchronously around a PluginManager. The
 * manager's discoverer and plugins cache folder are wrapped in Lazy, so plugins are only located
 * when the manager first needs them. The discoverer takes its paths from NUGET_PLUGIN_PATHS, or
 * else scans the NuGet home plugin folders for entry files named after their directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Internal;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Credentials;
using NuGet.Protocol.Plugins;
using JetBrains.Util;
using ILogger = NuGet.Common.ILogger;
using PluginFactory = JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Internal.PluginFactory;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider;

public static class NuGetPluginCredentialProvidersFactory
{
    public static IEnumerable<ICredentialProvider> Create(bool canShowDialog, ILogger logger)
    {
        var builder = new SecurePluginCredentialProviderBuilder(CreatePluginManager(), canShowDialog, logger);
        // GetResult blocks the caller until every provider is built, and it rethrows a failure
        // from BuildAllAsync directly instead of wrapping it in an AggregateException.
        return builder.BuildAllAsync().GetAwaiter().GetResult();
    }

    private static PluginManager CreatePluginManager()
    {
        var environmentVariableReader = new EnvironmentVariableWrapper();

        // The factory delegate receives an idle timeout for each plugin it creates. The
        // environment reader is shared with the discoverer, so both read the same process
        // variables.
        return new PluginManager(environmentVariableReader,
            new Lazy<IPluginDiscoverer>(() => InitializeDiscoverer(environmentVariableReader)),
            idleTimeout => new PluginFactory(idleTimeout),
            new Lazy<string>(SettingsUtility.GetPluginsCacheFolder));
    }

    private static IPluginDiscoverer InitializeDiscoverer(IEnvironmentVariableReader reader)
    {
        // Only a null result, meaning the variable is unset, falls back to scanning the folders.
        return new PluginDiscoverer(reader.GetEnvironmentVariable("NUGET_PLUGIN_PATHS") ?? DiscoverPluginPaths(),
            EmbeddedSignatureVerifier.Create());
    }

    private static string DiscoverPluginPaths()
    {
        var globalPluginsDirectory =
            NuGetEnvironment.GetFolderPath(NuGetFolderPath.NuGetHome);
        var pluginPaths = new List<string>();

        // The netfx folder is scanned only on Windows and before netcore, so on Windows a plugin
        // found there takes precedence.
        if (PlatformUtil.IsRunningUnderWindows)
            pluginPaths.Add(Path.Combine(globalPluginsDirectory, "plugins", "netfx"));

        pluginPaths.Add(Path.Combine(globalPluginsDirectory, "plugins", "netcore"));
        var plugins = new List<string>();
        foreach (var directory in pluginPaths.Where(Directory.Exists))
        {
            foreach (var subdir in Directory.GetDirectories(directory))
            {
                // Each plugin is expected to live in a subdirectory whose name matches its entry
                // file, for example plugins/netcore/Foo/Foo.dll.
                var pluginName = Path.GetFileName(subdir);

                var exePlugin = Path.Combine(subdir, pluginName + ".exe");
                if (File.Exists(exePlugin))
                    plugins.Add(exePlugin);

                var dllPlugin = Path.Combine(subdir, pluginName + ".dll");
                // A .dll is skipped when any path already collected contains the plugin name,
                // compared case-insensitively. For example, on Windows netfx/Foo/Foo.exe is added
                // first, so both netcore/Foo/Foo.dll and a Foo.dll in the same folder are left
                // out.
                if (File.Exists(dllPlugin) && !plugins.Any(plugin => plugin.IndexOf(pluginName, StringComparison.OrdinalIgnoreCase) >= 0))
                    plugins.Add(dllPlugin);
            }
        }

        // When no plugin file is found, this returns an empty string.
        return string.Join(";", plugins);
    }
}
