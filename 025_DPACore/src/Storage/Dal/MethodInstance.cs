/*
 * Fixed 32-byte record for a concrete method instance. It holds the type and name as string ids,
 * the owning module instance and a method body hash, each in its own 8-byte slot.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct MethodInstance
  {
    public const int Size = 32;

    [FieldOffset(0)]
    public readonly StringId TypeId;
    [FieldOffset(8)]
    public readonly StringId NameId;
    [FieldOffset(16)]
    public readonly ModuleInstanceId ModuleInstanceId;
    [FieldOffset(24)]
    public readonly MethodBodyHash MethodBodyHash;

    public MethodInstance(StringId typeId, StringId nameId, ModuleInstanceId moduleInstanceId, MethodBodyHash methodBodyHash)
    {
      TypeId = typeId;
      NameId = nameId;
      ModuleInstanceId = moduleInstanceId;
      MethodBodyHash = methodBodyHash;
    }

    public override int GetHashCode()
    {
      // All four fields feed the hash, chained in layout order.
      return HashEx.AddHash(HashEx.AddHash(HashEx.AddHash(TypeId.GetHashCode(), NameId.GetHashCode()), ModuleInstanceId.GetHashCode()), MethodBodyHash.GetHashCode());
    }
  }
}
