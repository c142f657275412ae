// Stand-in for the vendor platform's ISupportsEvaluation: a licensed entity that can be evaluated (a trial).
namespace JetBrains.Application.License2
{
  public interface ISupportsEvaluation
  {
  }
}
