// Stand-in for the vendor platform's AppNameAttribute: the program name that the usage text shows.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AppNameAttribute : Attribute
  {
    public AppNameAttribute(string name) { Name = name; }

    public string Name { get; }
  }
}
