// Stand-in for the vendor platform's texts of the features (the hints of the unit-test status filters).

namespace JetBrains.MelbeTra.Feature.Services.CSharp.Resources
{
  public static class Strings
  {
    public static string Successful_Tests_Hint => "Successful tests";
    public static string Failed_Tests_Hint => "Failed tests";
    public static string Ignored_Tests_Hint => "Ignored tests";
    public static string Aborted_Tests_Hint => "Aborted tests";
    public static string Inconclusive_Tests_Hint => "Inconclusive tests";
    public static string Unknown_Tests_Hint => "Unknown tests";
    public static string Pending_Tests_Hint => "Pending tests";
    public static string Running_Tests_Hint => "Running tests";
    public static string Broken_Tests_Hint => "Broken tests";
  }
}
