/*
 * Turns parsed UiControl descriptions into control view-models and the typed dynamic properties
 * behind them. GenerateControls walks a list and picks a control class by DetectedControlType. It
 * recurses into group boxes and, when asked, ties a control's Visibility to another parameter
 * through the Messenger singleton. GenerateProperty picks a DynamicPropertyBase subclass from the
 * ParameterType text, seeds it from Default, Increment, Min and Max, and registers it with
 * Messenger under its ParameterId. The control Create methods call back into it to build their
 * Property, and the overload taking a parameterId writes that id into the UiControl first so one
 * description can serve another id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using UI.Core.Config;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Holds only static factory methods and keeps no state of its own; anything shared between
    /// controls lives in Messenger.Instance.
    /// </summary>
    public class Generators
    {
        #region Controls

        /// <summary>
        /// Builds a new collection in input order, with one entry per description whose type has a
        /// case below; an empty input gives an empty collection. Example: [GroupBox with nested
        /// [TextBox, Label], Pin] gives [GroupBoxControl holding a TextBoxControl and a
        /// LabelControl, TextBoxControl].
        /// </summary>
        public static ObservableCollection<ControlBase> GenerateControls(ObservableCollection<UiControl> uiControls)
        {
            ObservableCollection<ControlBase> controls = new ObservableCollection<ControlBase>();

            foreach (UiControl uiControl in uiControls)
            {
                // Stays null when DetectedControlType has no case in the switch, which keeps that
                // description out of the result.
                ControlBase control = null;
                switch (uiControl.DetectedControlType)
                {
                    case Conventions.ControlType.GroupBox:
                        // Recurses on NestedControls; the initializer replaces the empty
                        // collection made by the GroupBoxControl constructor, so groups can nest
                        // to any depth the input has.
                        control = new GroupBoxControl(uiControl.GroupName, uiControl.Orientation) { Controls = GenerateControls(uiControl.NestedControls) };
                        break;
                    case Conventions.ControlType.Label:
                        control = LabelControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.TextBox:
                        control = TextBoxControl.Create(uiControl);
                        break;
                    // Mac and Pin entries get the same TextBoxControl as plain text boxes; nothing
                    // in this switch tells them apart.
                    case Conventions.ControlType.Mac:
                        control = TextBoxControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.Pin:
                        control = TextBoxControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.ToggleButtonExtended:
                        control = StateSwitchControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.IntegerUpDown:
                        control = IntegerUpDownControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.DoubleUpDown:
                        control = DoubleUpDownControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.List:
                        control = ListControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.Lls:
                        control = LlsControl.Create(uiControl);
                        break;
                    case Conventions.ControlType.DropDownList:
                        control = ComboBoxControl.Create(uiControl);
                        break;
                }

                // Both parts are needed: an id of 0 or below, or an empty value, leaves visibility
                // alone. Example: id 12 with value "On" subscribes, while id 12 with "" does not.
                // Unlike MinId and MaxId in GenerateProperty, negative ids are ignored here.
                if (uiControl.VisibilityDependOnId > 0 && !string.IsNullOrEmpty(uiControl.VisibilityDependOnValue))
                {
                    // Gives Messenger the control, an expression selecting its Visibility, the id
                    // of the parameter it depends on, a new ControlVisibilityConverter and the
                    // value to match.
                    Messenger.Instance.Subscribe<ControlBase, Visibility>(control, x => x.Visibility,
                                                                          uiControl.VisibilityDependOnId,
                                                                          new ControlVisibilityConverter(),
                                                                          uiControl.VisibilityDependOnValue);
                }

                // Descriptions without a matching case are dropped here, so the output can be
                // shorter than the input.
                if (control != null)
                {
                    controls.Add(control);
                }
            }

            return controls;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Chooses the property class from ParameterType after lowercasing it, so "Int32" and
        /// "int32" both match. A null ParameterType or an unlisted name returns null and makes no
        /// Messenger calls. Each branch sets Id from ParameterId and registers Value with Messenger
        /// under that id.
        /// </summary>
        public static DynamicPropertyBase GenerateProperty(UiControl uiControl)
        {
            switch (uiControl.ParameterType?.ToLower())
            {
                case "object":
                    // Object properties take Default as both the current and the default value,
                    // and get no increment or limits.
                    var property = new ObjectDynamicProperty
                    {
                        Id = uiControl.ParameterId,
                        Value = uiControl.Default,
                        DefaultValue = uiControl.Default
                    };

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<ObjectDynamicProperty, object>(property, x => x.Value, uiControl.ParameterId, null);
                    return property;

                case "mac":
                case "pin":
                case "string":
                case "lls":
                    // The four text-like types share one class; Default seeds the value and
                    // TextMaxLength is passed along with it.
                    StringDynamicProperty sProperty = new StringDynamicProperty(uiControl.Default, uiControl.TextMaxLength)
                        {
                            Id = uiControl.ParameterId
                        };
                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<StringDynamicProperty, string>(sProperty, x => x.Value, uiControl.ParameterId, null);

                    return sProperty;

                case "byte":
                    // All nine numeric branches follow one pattern: construct from Default,
                    // Increment, Min and Max as given in the description, optionally subscribe the
                    // limits, then register Value. Only the type arguments differ, so a change to
                    // one branch usually belongs in all of them.
                    var bProperty = new ByteDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    // A MinId of 0 keeps the lower limit at Min; any other id, negative included,
                    // subscribes MinValue to that id through Messenger.
                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<ByteDynamicProperty, byte>(bProperty, x => x.MinValue, uiControl.MinId);
                    }

                    // The same rule applies to the upper limit: a MaxId of 0 leaves Max fixed.
                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<ByteDynamicProperty, byte>(bProperty, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<ByteDynamicProperty, byte>(bProperty, x => x.Value, uiControl.ParameterId, null);
                    return bProperty;

                case "int16":
                    var i16Property = new Int16DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<Int16DynamicProperty, short>(i16Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<Int16DynamicProperty, short>(i16Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<Int16DynamicProperty, short>(i16Property, x => x.Value, uiControl.ParameterId, null);
                    return i16Property;

                case "uint16":
                    var u16Property = new UInt16DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt16DynamicProperty, ushort>(u16Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt16DynamicProperty, ushort>(u16Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<UInt16DynamicProperty, ushort>(u16Property, x => x.Value, uiControl.ParameterId, null);
                    return u16Property;

                case "int32":
                    var i32Property = new Int32DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<Int32DynamicProperty, Int32>(i32Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<Int32DynamicProperty, Int32>(i32Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<Int32DynamicProperty, Int32>(i32Property, x => x.Value, uiControl.ParameterId, null);
                    return i32Property;

                case "uint32":
                    var u32Property = new UInt32DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt32DynamicProperty, UInt32>(u32Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt32DynamicProperty, UInt32>(u32Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<UInt32DynamicProperty, UInt32>(u32Property, x => x.Value, uiControl.ParameterId, null);
                    return u32Property;

                case "int64":
                    var i64Property = new Int64DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<Int64DynamicProperty, Int64>(i64Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<Int64DynamicProperty, Int64>(i64Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<Int64DynamicProperty, Int64>(i64Property, x => x.Value, uiControl.ParameterId, null);
                    return i64Property;

                case "uint64":
                    var u64Property = new UInt64DynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt64DynamicProperty, UInt64>(u64Property, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<UInt64DynamicProperty, UInt64>(u64Property, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<UInt64DynamicProperty, UInt64>(u64Property, x => x.Value, uiControl.ParameterId, null);
                    return u64Property;

                case "float":
                    var fProperty = new FloatDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<FloatDynamicProperty, float>(fProperty, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<FloatDynamicProperty, float>(fProperty, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<FloatDynamicProperty, float>(fProperty, x => x.Value, uiControl.ParameterId, null);
                    return fProperty;

                case "double":
                    var dProperty = new DoubleDynamicProperty(uiControl.Default, uiControl.Increment, uiControl.Min, uiControl.Max) { Id = uiControl.ParameterId };

                    if (uiControl.MinId != 0)
                    {
                        Messenger.Instance.Subscribe<DoubleDynamicProperty, double>(dProperty, x => x.MinValue, uiControl.MinId);
                    }

                    if (uiControl.MaxId != 0)
                    {
                        Messenger.Instance.Subscribe<DoubleDynamicProperty, double>(dProperty, x => x.MaxValue, uiControl.MaxId);
                    }

                    /* When property value is changed, pass it to it's label */
                    Messenger.Instance.Register<DoubleDynamicProperty, double>(dProperty, x => x.Value, uiControl.ParameterId, null);
                    return dProperty;

            }

            // Reached for a null or unlisted ParameterType; the overload below checks for this
            // null before using the result.
            return null;
        }
        /// <summary>
        /// Reuses a description under another parameter id. Example: with Default empty and
        /// defaultValue 5, an int32 description yields an Int32DynamicProperty reset to 5. With
        /// Default "3" the reset is skipped and the value built from "3" stays.
        /// </summary>
        public static DynamicPropertyBase GenerateProperty(int parameterId, UiControl uiControl, object defaultValue)
        {
            // Writes into the caller's UiControl before building, so Id and the Messenger
            // registration use parameterId. The change stays visible to later readers of
            // uiControl, such as LabelControl.Create in IntegerUpDownControl.
            uiControl.ParameterId = parameterId;
            DynamicPropertyBase property = GenerateProperty(uiControl);

            if (property == null)
            {
                return null;
            }

            // defaultValue fills in only when the description carries no Default of its own.
            if (string.IsNullOrEmpty(uiControl.Default))
            {
                property.ResetToDefault(defaultValue);
            }

            return property;
        }
        #endregion
    }
}
