// Stand-in for the vendor platform's WPFProjectFlavor: a WPF project of the .NET Framework (told by
// its project type GUID).
using System;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  public sealed class WPFProjectFlavor : ProjectFlavor
  {
    public static readonly Guid Guid = new Guid("60DC8134-EBA5-43B8-BCC9-BB4BC16C2548");
    public override Guid FlavorGuid => Guid;
  }
}
