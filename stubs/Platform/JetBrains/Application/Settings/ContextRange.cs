// Stand-in for the vendor platform's ContextRange: the scope a settings value is read in and
// written to (the whole application, or a solution's layers).
namespace JetBrains.Application.Settings
{
  public sealed class ContextRange
  {
    private ContextRange(string name) { Name = name; }

    public static readonly ContextRange ApplicationWide = new ContextRange("ApplicationWide");

    /// <summary>The defaults that the product puts over the entries' own: read where no value was written.</summary>
    public static readonly ContextRange ProductDefaults = new ContextRange("ProductDefaults");

    // The stand-in store keeps one layer of values, the application's: a range of given contexts
    // (a solution's, or none) reads and writes that layer.
    public static ContextRange Custom(JetBrains.Application.DataContext.IDataContext read, JetBrains.Application.DataContext.IDataContext write) => ApplicationWide;

    public static ContextRange Custom(System.Func<JetBrains.Lifetimes.Lifetime, JetBrains.Application.DataContext.DataContexts, JetBrains.Application.DataContext.IDataContext> read,
      System.Func<JetBrains.Lifetimes.Lifetime, JetBrains.Application.DataContext.DataContexts, JetBrains.Application.DataContext.IDataContext> write) => ApplicationWide;

    /// <summary>The range that the context reads from (the stand-in store has the application-wide layer only).</summary>
    public static ContextRange Smart(JetBrains.Application.DataContext.IDataContext context) => ApplicationWide;

    public string Name { get; }
    public override string ToString() => Name;
  }
}
