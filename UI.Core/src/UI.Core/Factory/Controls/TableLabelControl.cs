/*
 * Text-only control that shows a table label and supplies localization keys derived from it.
 */
using System.Diagnostics.CodeAnalysis;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class TableLabelControl : ControlBase, ILocalizable
    {
        private string _label;

        public TableLabelControl(string label)
        {
            Label = label;
        }

        public override Configuration.Generator.Conventions.ControlType ControlType => Configuration.Generator.Conventions.ControlType.TableLabel;

        public string Label
        {
            get => _label;
            set => SetProperty(ref _label, value);
        }

        public string PropertyId { get; private set; }
        /// <summary>
        /// Label must not be null. For example, "Input/Output Settings" becomes
        /// "tableLabel.input_output_settings", and the tooltip key appends ".tooltip".
        /// </summary>
        public string LocalizationKey => $"tableLabel.{Label.ToLowerInvariant().Replace("/", "_").Replace(" ", "_")}";
        public string TooltipLocalizationKey => $"{LocalizationKey}.tooltip";
        public string UnlocalizedValue => Label;
        public object[] Params { get; private set; }
    }
}
