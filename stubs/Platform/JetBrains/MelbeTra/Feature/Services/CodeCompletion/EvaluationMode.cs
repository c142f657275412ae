// Stand-in for the vendor platform's EvaluationMode: the passes of a completion session, a quick one
// that takes what is ready and a full one that waits.
using System;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  [Flags]
  public enum EvaluationMode
  {
    Light = 1,
    Full = 2,
    LightAndFull = Light | Full
  }
}
