/*
 * Fixed 24-byte record for a method, holding three ids in 8-byte slots: name parts, owner method
 * and module. If any id type grows wider, the offsets and Size must change.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct Method
  {
    public const int Size = 24;

    [FieldOffset(0)]
    public readonly MethodNamePartsId NamePartsId;
    [FieldOffset(8)]
    public readonly MethodId OwnerMethodId;
    [FieldOffset(16)]
    public readonly ModuleId ModuleId;

    public Method(MethodNamePartsId namePartsId, MethodId ownerMethodId, ModuleId moduleId)
    {
      NamePartsId = namePartsId;
      OwnerMethodId = ownerMethodId;
      ModuleId = moduleId;
    }

    public override int GetHashCode()
    {
      // Chains the ids in the order module, owner, name parts, which is the reverse of the layout
      // order.
      return HashEx.AddHash(HashEx.AddHash(ModuleId.GetHashCode(), OwnerMethodId.GetHashCode()), NamePartsId.GetHashCode());
    }
  }
}
