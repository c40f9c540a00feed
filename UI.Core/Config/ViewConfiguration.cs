/*
 * Gives ViewConfigurationBase a concrete XML-root type that adds no members of its own.
 */
#region Using Directives
using System.Xml.Serialization;
using Microsoft.Win32;
using Jalterex.WPF.Base;
#pragma warning disable 1591

#endregion // Using Directives

namespace UI.Core.Config
{
    [XmlRoot]
    public class ViewConfiguration : ViewConfigurationBase
    {
    }
}
