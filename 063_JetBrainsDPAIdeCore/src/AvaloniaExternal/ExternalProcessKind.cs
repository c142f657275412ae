namespace JetBrains.AvaloniaExternal.Backend
{
  /// <summary>Which IDE starts an external process of its own: the process is started with that IDE's protocol and runtime.</summary>
  public enum ExternalProcessKind
  {
    Rider,
    VisualStudio
  }
}
