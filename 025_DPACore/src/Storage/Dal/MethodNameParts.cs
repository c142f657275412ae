/*
 * Fixed 24-byte record that splits a method name into three string ids at offsets 0, 8 and 16:
 * namespace with type, bare name and signature.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct MethodNameParts
  {
    public const int Size = 24;
    [FieldOffset(0)]
    public readonly StringId NamespaceAndType;
    [FieldOffset(8)]
    public readonly StringId Name;
    [FieldOffset(16)]
    public readonly StringId Signature;

    public MethodNameParts(StringId namespaceAndType, StringId name, StringId signature)
    {
      NamespaceAndType = namespaceAndType;
      Name = name;
      Signature = signature;
    }

    public override int GetHashCode()
    {
      // All three parts feed the hash, so overloads that share a name still mix their signature
      // into it.
      return HashEx.AddHash(HashEx.AddHash(NamespaceAndType.GetHashCode(), Name.GetHashCode()), Signature.GetHashCode());
    }
  }
}
