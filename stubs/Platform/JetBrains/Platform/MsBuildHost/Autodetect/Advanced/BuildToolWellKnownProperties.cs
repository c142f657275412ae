// Stand-in for the vendor platform's container of a build tool's well-known properties: each
// property name with the values the tool gave it.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.Autodetect.Advanced
{
  public sealed class BuildToolWellKnownProperties
  {
    private readonly OneToListMap<string, string> myValues = new OneToListMap<string, string>();

    public void Add(string name, string value) => myValues.Add(name, value);
    public IList<string> GetValues(string name) => myValues.GetValuesSafe(name);
  }
}
