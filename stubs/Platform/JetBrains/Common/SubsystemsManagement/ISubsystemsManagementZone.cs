// Stand-in for the vendor platform's ISubsystemsManagementZone: the zone of the profilers' subsystems (groups of methods) management.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.SubsystemsManagement
{
  public interface ISubsystemsManagementZone : IZone
  {
  }
}
