namespace DPA.Core.Session;

/// <summary>Whether the analysis runs for a process: as the settings say, or switched on or off for it.</summary>
public enum DpaMode : byte
{
  Auto,
  Enabled,
  Disabled
}
