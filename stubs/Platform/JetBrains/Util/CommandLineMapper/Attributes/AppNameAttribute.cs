// Stand-in for the vendor platform's command-line mapper: the program name an options class is
// parsed and described under.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AppNameAttribute : Attribute
  {
    public AppNameAttribute(string name) => Name = name;

    public string Name { get; }
  }
}
