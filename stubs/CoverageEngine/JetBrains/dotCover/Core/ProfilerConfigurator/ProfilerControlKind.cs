// Stand-in for the coverage core's kinds of control of a coverage session that the configurator
// offers: a snapshot when the program ends, or when the user asks for one.
namespace JetBrains.dotCover.Core.ProfilerConfigurator
{
  public enum ProfilerControlKind
  {
    Auto,
    Manual
  }
}
