// Stand-in for the vendor platform's WcfServiceProjectFlavor: a WCF service library (told by its
// project type GUID).
using System;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  public sealed class WcfServiceProjectFlavor : ProjectFlavor
  {
    public static readonly Guid Guid = new Guid("3D9AD99F-2412-4246-B90B-4EAA41C64699");
    public override Guid FlavorGuid => Guid;
  }
}
