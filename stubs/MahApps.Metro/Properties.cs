// Stands in for MahApps.Metro's assembly attribute that maps its XAML namespace to its controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
