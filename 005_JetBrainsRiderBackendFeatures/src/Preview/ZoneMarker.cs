/*
 * Components in this namespace load only when the XAML previewer zone is active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host;

namespace JetBrains.Rider.Backend.Features.Preview;

[ZoneMarker]
public class ZoneMarker : IRequire<XamlPreviewerZone>;
