// Stand-in for the vendor platform's Crossgen2: compiles a folder of assemblies ahead of time with
// the crossgen2 compiler that the product's installation lays out; the backend's folder here has
// none, so the compilation fails.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Crossgen.Crossgen2
{
  public static class Crossgen2
  {
    public static void RunSync(Lifetime lifetime, CrossgenOptions options, CrossgenDirs dirs) =>
      throw new NotSupportedException($"No crossgen2 compiler is laid out to compile {dirs.BinDir}.");
  }
}
