// Stand-in for the vendor platform's XmlLogConfigModel: a logging configuration given in code. The
// stand-in's is empty: the listeners attached through Logger.AttachRootListener do the logging.
namespace JetBrains.Util.Logging
{
  public class XmlLogConfigModel
  {
  }
}
