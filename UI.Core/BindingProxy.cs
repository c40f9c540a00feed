/*
 * Three Freezable holders expose object-typed dependency properties: a single Data value, a
 * Data1/Data2 pair, or Data with Command and a string Name. Because they derive from Freezable, an
 * instance declared in resources takes part in bindings, so elements outside the visual tree, such
 * as a ContextMenu, can reach bound values through a StaticResource reference to it.
 */
using System.Windows;

namespace UI.Core
{
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this factory for cloning; returning a new BindingProxy keeps copies
        /// of the right type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #region Properties
        /// <summary>
        /// Holds whatever is bound to it; default null, no type checking.
        /// </summary>
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        #endregion

        #region Data property register
        public static readonly DependencyProperty DataProperty =
                DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));
        #endregion
    }

    /// <summary>
    /// Same proxy with two independent slots, for binding two values through one resource.
    /// </summary>
    public class BindingProxy2Properties : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy2Properties();
        }

        #region Properties
        public object Data1
        {
            get { return GetValue(Data1Property); }
            set { SetValue(Data1Property, value); }
        }
        #endregion

        #region Properties
        public object Data2
        {
            get { return GetValue(Data2Property); }
            set { SetValue(Data2Property, value); }
        }
        #endregion
        #region Data property register
        /// <summary>
        /// Both properties register with a null default and no change callback.
        /// </summary>
        public static readonly DependencyProperty Data1Property =
                DependencyProperty.Register("Data1", typeof(object), typeof(BindingProxy2Properties), new PropertyMetadata(null));
        public static readonly DependencyProperty Data2Property =
                DependencyProperty.Register("Data2", typeof(object), typeof(BindingProxy2Properties), new PropertyMetadata(null));
        #endregion
    }

    /// <summary>
    /// Binding proxy with command that can be used in ContextMenu
    /// </summary>
    public class BindingProxyWithCommand : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxyWithCommand();
        }

        #region Properties
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Typed as object, so any value binds; consumers must supply something usable as a
        /// command.
        /// </summary>
        public object Command
        {
            get { return GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The getter casts to string, which holds because the property is registered as string.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        #endregion

        #region Data property register
        public static readonly DependencyProperty DataProperty =
                DependencyProperty.Register("Data", typeof(object), typeof(BindingProxyWithCommand), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register("Command", typeof(object), typeof(BindingProxyWithCommand), new PropertyMetadata(null));

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(BindingProxyWithCommand), new PropertyMetadata(null));
        #endregion
    }
}
