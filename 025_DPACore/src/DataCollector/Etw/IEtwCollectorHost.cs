namespace DPA.Core.DataCollector.Etw
{
  /// <summary>The elevated host process that runs the ETW collector on Windows.</summary>
  public interface IEtwCollectorHost
  {
  }
}
