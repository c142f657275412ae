/*
 * Downloads NuGet content over HTTP through the configured web proxy; each call builds a fresh
 * client, then either parses a packages.config response or streams a package to disk.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Communication;
using JetBrains.Application.Parts;
using NuGet.Packaging;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class NuGetHttpHelper
{
    private readonly WebProxySettingsReader myProxySettingsReader;

    public NuGetHttpHelper(WebProxySettingsReader proxySettingsReader)
    {
        myProxySettingsReader = proxySettingsReader;
    }

    public async Task<PackagesConfigReader> GetConfigReaderFromHttpSource(string uri)
    {
        using var client = CreateHttpClient();
        await using var stream = await client.GetStreamAsync(uri);
        // The response stream and client are disposed when this method returns, before the caller
        // uses the reader.
        var configReader = new PackagesConfigReader(stream);
                    
        return configReader;
    }

    public async Task DownloadPackageFromHttpSource(string uri, string downloadPath)
    {
        using var client = CreateHttpClient();
        await using var downloadStream = await client.GetStreamAsync(uri);
        // FileMode.Create overwrites any existing file at downloadPath.
        await using var targetPackageStream = new FileStream(downloadPath, FileMode.Create, FileAccess.Write);
        await downloadStream.CopyToAsync(targetPackageStream);
    }

    /// <summary>
    /// The client owns its handler, so disposing the client releases the handler too.
    /// </summary>
    private HttpClient CreateHttpClient()
    {
        var handler = new HttpClientHandler
        {
            Proxy = myProxySettingsReader.GetWebProxy()
        };

        return new HttpClient(handler);
    }
}
