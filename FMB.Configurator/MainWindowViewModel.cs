namespace FMB.Configurator
{
    /// <summary>
    /// An empty class that holds no state and no commands.
    /// </summary>
    public class MainWindowViewModel
    {
    }
}
