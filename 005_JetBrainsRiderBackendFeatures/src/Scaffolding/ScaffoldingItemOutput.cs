/*
 * Sends a scaffolding generator's text messages to the session's output signal, each tagged as
 * info, error or warning. The signal is taken from the session once, in the constructor.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Scaffolding
{
  public class ScaffoldingItemOutput
  {
    private readonly ISignal<RdScaffoldingGeneratorTextOutput> myOutput;

    public ScaffoldingItemOutput(ScaffoldingGeneratorSession session)
    {
      myOutput = session.GeneratorOutput;
    }

    public void WriteMessage(string message)
    {
      // Each call fires the signal right away, so messages arrive in the order the write methods
      // are called.
      myOutput.Fire(new RdScaffoldingGeneratorTextOutput(message, ScaffoldingGeneratorMessageType.Info));
    }

    public void WriteError(string message)
    {
      myOutput.Fire(new RdScaffoldingGeneratorTextOutput(message, ScaffoldingGeneratorMessageType.Error));
    }

    public void WriteWarning(string message)
    {
      myOutput.Fire(new RdScaffoldingGeneratorTextOutput(message, ScaffoldingGeneratorMessageType.Warning));
    }
  }
}
