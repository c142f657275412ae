namespace DPA.Core.DataCollector.Dal.Clr;

/// <summary>The runtime a loaded module runs on.</summary>
public enum EngineType
{
  Clr,
  Java
}
