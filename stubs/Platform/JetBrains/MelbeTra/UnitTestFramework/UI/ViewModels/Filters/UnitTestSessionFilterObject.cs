// Stand-in for the vendor platform's UnitTestSessionFilterObject: the state of a session's filters (the statuses and target frameworks shown), with its marshaller.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.Serialization;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class UnitTestSessionFilterObject
  {
    public UnitTestSessionFilterObject(UnitTestStatus status, ISet<TargetFrameworkId> targetFrameworkIds)
    {
      Status = status;
      TargetFrameworkIds = targetFrameworkIds;
    }

    public UnitTestStatus Status { get; }
    public ISet<TargetFrameworkId> TargetFrameworkIds { get; }

    public class Marshaller : IUnsafeMarshaller<UnitTestSessionFilterObject>
    {
      public void Marshal(UnsafeWriter writer, UnitTestSessionFilterObject value)
      {
        writer.Write((int)value.Status);
        writer.Write(value.TargetFrameworkIds?.Count ?? -1);
        foreach (var id in value.TargetFrameworkIds ?? new HashSet<TargetFrameworkId>()) writer.Write(id.UniqueString);
      }

      public UnitTestSessionFilterObject Unmarshal(UnsafeReader reader)
      {
        var status = (UnitTestStatus)reader.ReadInt();
        var count = reader.ReadInt();
        var ids = count < 0 ? null : new HashSet<TargetFrameworkId>();
        for (var i = 0; i < count; i++) ids.Add(TargetFrameworkId.Create(reader.ReadString()));
        return new UnitTestSessionFilterObject(status, ids);
      }
    }
  }
}
