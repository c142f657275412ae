// Stand-in for the vendor platform's ConfigurableGroupDescriptor: a group of inspections: its id and title.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public sealed class ConfigurableGroupDescriptor
  {
    public ConfigurableGroupDescriptor(string key, string title)
    {
      Key = key;
      Title = title;
    }

    public string Key { get; }
    public string Title { get; }
  }
}
