namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

/// <summary>How a method of a frame is shown: as the compiler named it, or as the source wrote it (a lambda or a state machine under the method it is in).</summary>
public enum MethodPresentationMode
{
  Raw,
  Enhanced
}
