/*
 * View model for a titled container that holds nested controls laid out in a given orientation.
 * Generators fills its Controls with recursively generated children. It supplies localization keys
 * derived from the header text, so the header doubles as both the display fallback and the key
 * source.
 */
using System.Collections.ObjectModel;
using UI.Core.Localization;
using Configuration.Generator;
using Configuration.Generator.Conventions;
using System.Windows.Controls;

namespace UI.Core.Factory.Controls
{
    public class GroupBoxControl : ControlBase, ILocalizable
    {
        private ObservableCollection<ControlBase> _controls;

        private string _header;

        private Orientation _orientation;

        public GroupBoxControl(string header, Orientation orientation)
        {
            Header = header;
            Orientation = orientation;
            // Starts with an empty collection so Controls is never null, even when no children are
            // assigned afterwards.
            Controls = new ObservableCollection<ControlBase>();
        }

        public override ControlType ControlType => ControlType.GroupBox;

        public ObservableCollection<ControlBase> Controls
        {
            get => _controls;
            set => SetProperty(ref _controls, value);
        }

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public string PropertyId { get; private set; }

        /// <summary>
        /// For example, Header "Network/Main Settings" gives "group.network_main_settings". A null
        /// Header makes ToLowerInvariant throw.
        /// </summary>
        public string LocalizationKey => "group." + Header.ToLowerInvariant().Replace('/', '_').Replace(' ', '_');

        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";

        public string UnlocalizedValue => Header;

        public object[] Params { get; private set; }

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }
    }
}
