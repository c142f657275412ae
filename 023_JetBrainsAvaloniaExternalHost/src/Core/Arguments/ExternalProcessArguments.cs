using JetBrains.AvaloniaExternal.Host.Startup;

namespace JetBrains.AvaloniaExternal.Core.Arguments;

/// <summary>
/// What the IDE starts an off-screen application of the renderer's generation with: the same ports
/// of the backend's and the IDE's protocols and links of its models that part 023's launcher is
/// started with, under the name that generation gives them.
/// </summary>
public class ExternalProcessArguments : RiderProfilerProcessArguments
{
}
