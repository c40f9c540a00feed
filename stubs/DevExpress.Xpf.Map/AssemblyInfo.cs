// Stand-in for DevExpress.Xpf.Map (not served by any registry): the XAML namespace the project's views use.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/map", "DevExpress.Xpf.Map")]
