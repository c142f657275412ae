/*
 * Contract through which callers ask the environment to open a given URL.
 */
namespace JetBrains.dotCover.Model.Interface.Environment;

public interface IBrowserService
{
    void OpenUrl(String url);
}
