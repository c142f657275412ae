/*
 * Provides the default live-template settings as a stream read from a resource embedded in this
 * assembly, under the LiveTemplatesSettings root key.
 */
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;

namespace Rider.Sqlproj.Host.FileTemplates.Settings;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class DatabaseProjectFileTemplates : IHaveDefaultSettingsStream, IDefaultSettingsRootKey<LiveTemplatesSettings>
{
    public Stream GetDefaultSettingsStream(Lifetime lifetime)
    {
        var stream = Assembly.GetExecutingAssembly()
            .GetManifestResourceStream("Rider.Sqlproj.Templates.templates.dotSettings");
        // Throws if no embedded resource has that name. Otherwise the stream is disposed when the
        // lifetime ends, so the caller does not own it.
        ArgumentNullException.ThrowIfNull(stream, "stream");
        lifetime.AddDispose(stream);
        return stream;
    }

    public string Name => "Database Projects default LiveTemplates";
}
