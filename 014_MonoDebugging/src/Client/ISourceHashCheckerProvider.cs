namespace Mono.Debugging.Client
{
  /// <summary>Checks that a source file on the disk is the one a pdb's checksum was taken of; the host hands it in.</summary>
  public interface ISourceHashCheckerProvider
  {
  }
}
