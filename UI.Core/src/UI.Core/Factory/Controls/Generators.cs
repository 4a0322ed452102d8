/*
 * Turns UiControl descriptions into view-model controls. DetectControlType picks a ControlType for
 * each description, and GenerateControl maps that type to the matching factory. Group and
 * group-box descriptions recurse through their NestedControls. Every result, including null, is
 * handed to a visibility-dependence service resolved once from the container. The collection
 * methods drop descriptions that produce no control and wrap the rest in an ObservableCollection
 * for binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Controls.Dependencies;
using UI.Core.Factory.Controls;
using UI.Core.Container;
using Unity;

namespace UI.Core.Factory.Controls
{
    public static class Generators
    {
        /// <summary>
        /// This is resolved from DependencyFactory.Container when the static class is first
        /// initialised, so the container registration must exist before any Generators member is
        /// used.
        /// </summary>
        private static readonly IVisibilityDependence VisibilityDependence =
            DependencyFactory.Container.Resolve<IVisibilityDependence>();

        /// <summary>
        /// Produces one control per description in input order. Descriptions whose type has no case
        /// in GenerateControl, such as Button or Series, yield null and are left out, so the result
        /// can be shorter than uiControls.
        /// </summary>
        public static ObservableCollection<ControlBase> GenerateControls(ICollection<UiControl> uiControls)
        {
            var result = new List<ControlBase>(uiControls.Count);

            foreach (var control in uiControls)
            {
                var generatedControl = GenerateControl(control);
                if (generatedControl != null)
                {
                    result.Add(generatedControl);
                }
            }

            return new ObservableCollection<ControlBase>(result);
        }

        /// <summary>
        /// Uses the same loop as GenerateControls. It is called for the children of Group and
        /// GroupBox descriptions, so nesting depth follows the depth of NestedControls.
        /// </summary>
        public static ObservableCollection<ControlBase> GenerateNestedControls(ICollection<UiControl> uiControls)
        {
            var result = new List<ControlBase>(uiControls.Count);

            foreach (var control in uiControls)
            {
                var generatedControl = GenerateControl(control);
                if (generatedControl != null)
                {
                    result.Add(generatedControl);
                }
            }

            return new ObservableCollection<ControlBase>(result);
        }

        /// <summary>
        /// isTableControl is only passed on to the two state-switch factories, which then size
        /// their button rows to the item count.
        /// </summary>
        public static ControlBase GenerateControl(UiControl uiControl, bool isTableControl = false)
        {
            ControlBase generatedControl = null;
            // Any type without a case here, such as Button, Series or Automatic, leaves
            // generatedControl null.
            switch (DetectControlType(uiControl))
            {
                case ControlType.GroupBox:
                    generatedControl = new GroupBoxControl(uiControl.GroupName, uiControl.Orientation)
                    {
                        Controls = GenerateNestedControls(uiControl.NestedControls)
                    };
                    break;
                // Mac and Pin descriptions get a plain TextBoxControl, so the resulting control
                // reports ControlType.TextBox rather than Mac or Pin.
                case ControlType.TextBox:
                case ControlType.Mac:
                case ControlType.Pin:
                    generatedControl = TextBoxControl.Create(uiControl);
                    break;
                case ControlType.Label:
                    generatedControl = LabelControl.Create(uiControl);
                    break;
                case ControlType.StateSwitch:
                    generatedControl = StateSwitchControl.Create(uiControl, isTableControl);
                    break;
                case ControlType.StateSwitchMasked:
                    generatedControl = StateSwitchMaskedControl.Create(uiControl, isTableControl);
                    break;
                case ControlType.IntegerUpDown:
                    generatedControl = IntegerUpDownControl.Create(uiControl);
                    break;
                case ControlType.LongUpDown:
                    generatedControl = LongUpDownControl.Create(uiControl);
                    break;
                case ControlType.DoubleUpDown:
                    generatedControl = DoubleUpDownControl.Create(uiControl);
                    break;
                case ControlType.List:
                    generatedControl = ListControl.Create(uiControl);
                    break;
                case ControlType.Lls:
                    generatedControl = LlsControl.Create(uiControl);
                    break;
                case ControlType.DropDownList:
                    generatedControl = ComboBoxControl.Create(uiControl);
                    break;
                case ControlType.BitMask:
                    generatedControl = BitMaskControl.Create(uiControl);
                    break;
                // Only the nested table is passed on; the other fields of uiControl are not used
                // for this control.
                case ControlType.DynamicTable:
                    generatedControl = DynamicTableControl.Create(uiControl.NestedTable);
                    break;
                case ControlType.TextBoxMasked:
                    generatedControl = TextBoxMaskedControl.Create(uiControl);
                    break;
                case ControlType.TableLabel:
                    generatedControl = new TableLabelControl(uiControl.Label);
                    break;
                case ControlType.Group:
                    generatedControl = new GroupControl(uiControl.Orientation)
                    {
                        Controls = GenerateNestedControls(uiControl.NestedControls)
                    };
                    break;
                case ControlType.FileTransfer:
                    generatedControl = FileTransferControl.Create(uiControl);
                    break;
                case ControlType.PrioritySwitch:
                    generatedControl = PrioritySwitchControlFactory.Create(uiControl);
                    break;
            }
            // Runs even when generatedControl is null, so OnControl receives descriptions for
            // which no control was built.
            VisibilityDependence.OnControl(uiControl, generatedControl);
            return generatedControl;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. A nested table outranks an
        /// explicit ControlType, and an explicit type outranks every inferred one, so reordering
        /// the checks changes which control a description gets.
        /// </summary>
        public static ControlType DetectControlType(UiControl uiControl)
        {
            if (uiControl.NestedTable != null)
            {
                return ControlType.DynamicTable;
            }

            if (uiControl.ControlType != ControlType.Automatic)
            {
                return uiControl.ControlType;
            }

            if (!string.IsNullOrEmpty(uiControl.Action))
            {
                return ControlType.Button;
            }

            if (!string.IsNullOrEmpty(uiControl.List))
            {
                return ControlType.List;
            }

            if (!string.IsNullOrEmpty(uiControl.Series))
            {
                return ControlType.Series;
            }

            if (!string.IsNullOrEmpty(uiControl.GroupName))
            {
                return ControlType.GroupBox;
            }

            // Both collection checks need a Collection name and a CollectionConfiguration; only
            // the presence of a Mask decides between a plain and a masked state switch.
            if (!string.IsNullOrEmpty(uiControl.Collection) &&
                uiControl.CollectionConfiguration != null &&
                string.IsNullOrEmpty(uiControl.CollectionConfiguration.Mask))
            {
                return ControlType.StateSwitch;
            }

            if (!string.IsNullOrEmpty(uiControl.Collection) &&
                uiControl.CollectionConfiguration != null &&
                !string.IsNullOrEmpty(uiControl.CollectionConfiguration.Mask))
            {
                return ControlType.StateSwitchMasked;
            }

            // String-like parameter types are matched case-insensitively; for example, "MAC"
            // yields Mac.
            if (string.Equals(uiControl.ParameterType, "string", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.TextBox;
            }

            if (string.Equals(uiControl.ParameterType, "mac", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.Mac;
            }

            if (string.Equals(uiControl.ParameterType, "pin", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.Pin;
            }

            if (string.Equals(uiControl.ParameterType, "lls", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.Lls;
            }

            // A zero range with no limit ids means free text. For example, Min = 0, Max = 0, MinId
            // = 0, MaxId = 0 gives TextBox, while Min = Max = 5 falls through to the checks below.
            if (uiControl.Min.Equals(uiControl.Max))
            {
                if (uiControl.Min.Equals(0) && uiControl.MinId == 0 && uiControl.MaxId == 0)
                {
                    return ControlType.TextBox;
                }
            }

            // A double parameter becomes DoubleUpDown only when Min and Max differ. A "double"
            // with Min = Max = 5 matches none of the later checks and ends as IntegerUpDown.
            if (!uiControl.Min.Equals(uiControl.Max) &&
                string.Equals(uiControl.ParameterType, "double", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.DoubleUpDown;
            }

            // This comparison uses the current culture, unlike the ordinal comparisons around it.
            if (string.Equals(uiControl.ParameterType, "bitmask", System.StringComparison.CurrentCultureIgnoreCase))
            {
                return ControlType.BitMask;
            }

            if (string.Equals(uiControl.ParameterType, "int64", System.StringComparison.OrdinalIgnoreCase))
            {
                return ControlType.LongUpDown;
            }

            // Reached by any description not matched above, including unknown parameter types.
            return ControlType.IntegerUpDown;
        }
    }
}
