namespace JetBrains.AvaloniaExternal.Core.Arguments;

/// <summary>
/// What the IDE starts an off-screen application of the renderer's generation with for its Avalonia
/// side. The launcher reads none of it: the renderer that draws the application's windows into the
/// IDE's is the platform's and not here.
/// </summary>
public class ExternalProcessAvaloniaArguments
{
}
