// Stand-in for the vendor platform's log subconfiguration: which part of a log configuration file
// applies to this process.
namespace JetBrains.Util.Logging
{
  public sealed class LogSubconfiguration
  {
    public static readonly LogSubconfiguration Default = new LogSubconfiguration("default");

    private LogSubconfiguration(string name) => Name = name;

    public string Name { get; }
  }
}
