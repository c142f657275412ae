// Stand-in for the vendor platform's NamingStyleKinds: how the words of a name are cased and joined.
namespace JetBrains.MelbeTra.Psi.Naming.Settings
{
  public enum NamingStyleKinds
  {
    AaBb,
    AaBb_AaBb,
    AaBb_aaBb,
    aaBb,
    aaBb_AaBb,
    aaBb_aaBb,
    AA_BB,
    aa_bb,
    Aa_bb
  }
}
