// Stand-in for the vendor platform's PressureCalculatorInput: one period of work that puts the
// process under pressure (a garbage collection), as timestamps from its timeline's origin.
using System;

namespace JetBrains.Common.Util.Analysis
{
  public readonly record struct PressureCalculatorInput(TimeSpan Started, TimeSpan Finished);
}
