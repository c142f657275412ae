/*
 * Record for a module instance, identified by a name string id and its MVID; the hash combines
 * both.
 */
using System;
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Util;

namespace DPA.Core.Storage.Dal
{
  [StructLayout(LayoutKind.Explicit, Size = Size)]
  public readonly struct ModuleInstance
  {
    public const int Size = 24;

    [FieldOffset(8)]
    public readonly StringId NameId;
    [FieldOffset(16)]
    public readonly Guid MVID;

    /// <summary>
    /// The constructor takes the MVID first, which is the reverse of the field layout.
    /// </summary>
    public ModuleInstance(Guid mvid, StringId nameId)
    {
      NameId = nameId;
      MVID = mvid;
    }

    public override int GetHashCode()
    {
      return HashEx.AddHash(NameId.GetHashCode(), MVID.GetHashCode());
    }
  }
}
