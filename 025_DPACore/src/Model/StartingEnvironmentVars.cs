namespace DPA.Core.Model
{
  /// <summary>
  /// The environment a process is started with, as far as the analysis reads it: the analysis's own
  /// switches and the runtime's profiling switches.
  /// </summary>
  public sealed record StartingEnvironmentVars(string DpaMode, string DpaAgentEnable, string ClrEnableProfiling, string EnableProfiling);
}
