// Stand-in for the vendor platform's reading of a method's state-machine hoisted local scopes (a
// custom debug information record of portable pdbs): the IL range each hoisted local lives in.
using System.Collections.Generic;
using System.IO;

namespace JetBrains.Metadata.Reader.Impl.CustomDebugInformation
{
  public sealed class StateMachineHoistedLocalScopes
  {
    public StateMachineHoistedLocalScopes(Scope[] scopes) => Scopes = scopes;

    /// <summary>One scope per hoisted field of the state machine, in the fields' order.</summary>
    public Scope[] Scopes { get; }

    /// <summary>Reads the record's blob: an IL start offset and length per scope.</summary>
    public static StateMachineHoistedLocalScopes Read(byte[] blob)
    {
      var scopes = new List<Scope>();
      using var reader = new BinaryReader(new MemoryStream(blob));
      while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
      {
        var start = reader.ReadInt32();
        var length = reader.ReadInt32();
        scopes.Add(new Scope(start, start + length));
      }
      return new StateMachineHoistedLocalScopes(scopes.ToArray());
    }

    public readonly struct Scope
    {
      public Scope(int startOffset, int endOffset)
      {
        StartOffset = startOffset;
        EndOffset = endOffset;
      }

      public int StartOffset { get; }

      public int EndOffset { get; }
    }
  }
}
