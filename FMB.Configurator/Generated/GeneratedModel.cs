/*
 * A model with no members of its own; GeneratedViewModel assigns its Controls.
 */
using UI.Core.Interfaces;

namespace FMB.Configurator.Generated
{
    public class GeneratedModel : ModelAbstract
    {
        public GeneratedModel()
        {
        }
    }
}
