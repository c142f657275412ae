// Stand-in for the vendor platform's ThreadAccessException: work that ran on a thread it should not.
namespace JetBrains.Threading
{
  public class ThreadAccessException : System.Exception
  {
    public ThreadAccessException() : base("The work runs on a thread that should not run it") { }
  }
}
