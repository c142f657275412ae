namespace DPA.Core.Processing.Impl.ProcessTree;

/// <summary>
/// A started process: its id, when it was created (which tells it from a later process with the
/// same id), its parent and its image.
/// </summary>
public sealed record ProcessStartInfo(int ProcessId, DateTime CreationTime, int ParentProcessId, string ImageName);
