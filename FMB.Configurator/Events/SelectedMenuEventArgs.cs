/*
 * Event data pairing a MenuItem with a MenuType, both set once in the constructor and read-only
 * afterwards.
 */
using System;
using FMB.Configurator.Menu;

namespace FMB.Configurator.Events
{
    public class SelectedMenuEventArgs : EventArgs
    {
        public MenuItem MenuItem { get; private set; }
        public MenuType MenuType { get; private set; }

        public SelectedMenuEventArgs(MenuItem menuItem, MenuType menuType)
        {
            MenuItem = menuItem;
            MenuType = menuType;
        }
    }
}
