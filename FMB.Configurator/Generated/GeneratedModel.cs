using UI.Core.Interfaces;

namespace FMB.Configurator.Generated
{
    public class GeneratedModel : UI.Core.Interfaces.ModelAbstract
    {
        public GeneratedModel()
        {
        }
    }
}
