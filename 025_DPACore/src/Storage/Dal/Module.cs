/*
 * Eight-byte record, sized as a long, that names a module by one string id; its hash is that id's
 * hash.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct Module
  {
    public const int Size = sizeof(long);

    [FieldOffset(0)]
    public readonly StringId NameId;

    public Module(StringId nameId)
    {
      NameId = nameId;
    }

    public override int GetHashCode()
    {
      return NameId.GetHashCode();
    }
  }
}
