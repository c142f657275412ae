using System.Text;
using System.Threading;


namespace LanraRio.Wpf.XamlReloader.Planning.Operations
{
  /// <summary>
  /// Operation to run when applying new XAML. Subclasses of <see cref="Operation"/> contain specific details for each
  /// operation. The subclasses are mostly pure data entities.
  /// </summary>
  public abstract record Operation
  {
    /// <summary>
    /// Shared across all operation types, so ids stay unique and increasing across the whole
    /// process.
    /// </summary>
    private static int ourCounter;

    private string myDiagnosticString;
    /// <summary>
    /// Incremented atomically so operations built on different threads never get the same id.
    /// </summary>
    private readonly int myId = Interlocked.Increment(ref ourCounter);

    public sealed override string ToString()
    {
      // Cached after the first call; later changes through with-expressions make new instances
      // with fresh ids.
      if (myDiagnosticString != null)
        return myDiagnosticString;

      var builder = new StringBuilder();
      builder.Append($"#operation{myId} {GetType().Name} {{ ");
      PrintMembers(builder);
      builder.Append(" }");

      return myDiagnosticString = builder.ToString();
    }
  }
}
