// Stand-in for the vendor platform's AppNameAttribute: the program name that an options type's
// help shows.
using System;

namespace JetBrains.Util.CommandLineMapper.Attributes
{
  [AttributeUsage(AttributeTargets.Class)]
  public class AppNameAttribute : Attribute
  {
    public AppNameAttribute(string name) { Name = name; }

    public string Name { get; }
  }
}
