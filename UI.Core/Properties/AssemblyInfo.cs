using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("FMB.Configurator.Tests")]
