// The live objects that actions create and store under their keys.
global using WpfObject = System.Windows.DependencyObject;
