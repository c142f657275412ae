// Stand-in for the vendor platform's SourceFilePtr: a pointer to a source file of the code model;
// a fake one points to a file of no module (a backup).
using System;

namespace JetBrains.MelbeTra.Psi.Pointers
{
  public readonly struct SourceFilePtr : IEquatable<SourceFilePtr>
  {
    private readonly bool myFake;

    public SourceFilePtr(IPsiSourceFile file, bool fake = false)
    {
      File = file;
      myFake = fake;
    }

    /// <summary>A pointer to no file.</summary>
    public static readonly SourceFilePtr Fake = new SourceFilePtr(null, true);

    public IPsiSourceFile File { get; }

    public bool IsFake() => myFake;

    public bool IsValid() => File != null && File.IsValid();

    public bool Equals(SourceFilePtr other) => Equals(File, other.File) && myFake == other.myFake;
    public override bool Equals(object obj) => obj is SourceFilePtr other && Equals(other);
    public override int GetHashCode() => File?.GetHashCode() ?? 0;
    public override string ToString() => File?.Name ?? "<none>";
  }
}
