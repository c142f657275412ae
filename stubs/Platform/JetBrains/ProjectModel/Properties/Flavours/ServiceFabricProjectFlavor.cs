// Stand-in for the vendor platform's ServiceFabricProjectFlavor: an Azure Service Fabric project.
using System;

namespace JetBrains.ProjectModel.Properties.Flavours
{
  public sealed class ServiceFabricProjectFlavor : ProjectFlavor
  {
    public static readonly Guid Guid = new Guid("A07B5EB6-E848-4116-A8D0-A826331D98C6");
    public override Guid FlavorGuid => Guid;
  }
}
