/*
 * The four kinds of change an edit can record, numbered zero through three.
 */
namespace LanraRio.Wpf.XamlReloader.Comparison;

public enum EditKind
{
  Insert = 0,
  Delete = 1,
  Update = 2,
  Replace = 3
}
