using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FMB.Portation;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using log4net;
using Microsoft.Win32;
using UI.Core;
using UI.Core.Communication.Events.Notification;
using UI.Core.Device;
using UI.Core.EventMessenger;
using UI.Core.Factory;
using UI.Core.Factory.Controls;
using XmlConfiguration = Configuration.Generator.Shared.XmlModels.Configuration;

namespace Jalterex.Configurator
{
    public partial class MainWindow : Window
    {
        private const string CfgFilter = "Configuration (*.cfg)|*.cfg";

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CurrentDevice _currentDevice = ResourceLocator.Find<CurrentDevice>(nameof(CurrentDevice));
        private readonly CommandExecutor _commandExecutor = ResourceLocator.Find<CommandExecutor>(nameof(CommandExecutor));

        /// <summary>
        /// Starts as a failed result rather than null, so saving to a file before any configuration
        /// is open carries this error instead of a missing value.
        /// </summary>
        private Result<XmlConfiguration> _configuration = Result.Fail<XmlConfiguration>("No configuration is open");

        public MainWindow()
        {
            InitializeComponent();

            DeviceList.ItemsSource = ((App)Application.Current).Devices;
            ModelList.ItemsSource = ConfigurationCatalogue.Models().ToList();
            DeviceInfo.DataContext = _currentDevice;
        }

        private async void OnConnect(object sender, RoutedEventArgs e)
        {
            // With no device selected, nothing happens and no message is shown.
            if (!(DeviceList.SelectedItem is ConnectedDevice device))
            {
                return;
            }

            // A failed disconnect is only notified; the new connection is still attempted.
            if (_currentDevice.Connected)
            {
                await Disconnect();
            }

            // Binds the device before the connect command, which is issued without naming a
            // device. It is bound again after UpdateDeviceInfo so the current device reflects the
            // refreshed info.
            _currentDevice.InitializeOnline(device);
            _currentDevice.SetConfigurationTypeOnline();

            var connected = await _commandExecutor.OnConnectAsyncCommand(CancellationToken.None);

            if (connected.IsFailure)
            {
                Notify(connected);
                return;
            }

            var deviceInfo = await _commandExecutor.OnGetDeviceInfo(CancellationToken.None);

            if (deviceInfo.IsFailure)
            {
                Notify(deviceInfo);
                return;
            }

            var updated = device.UpdateDeviceInfo(deviceInfo.Value);

            if (updated.IsFailure)
            {
                Notify(updated);
                return;
            }

            _currentDevice.InitializeOnline(device);
            _currentDevice.ProtocolVersion = deviceInfo.Value.ProtocolVersion;
            _currentDevice.StatusProtocolFeatures = deviceInfo.Value.StatusProtocolFeatures;

            // The configuration is chosen by the hardware version the device reports. Values are
            // read only if it loaded, so there are properties for them to fill.
            OpenConfiguration(ConfigurationCatalogue.Load(deviceInfo.Value.HwVersion));

            if (_configuration.IsSuccess)
            {
                await Read();
            }
        }

        private async void OnDisconnect(object sender, RoutedEventArgs e)
        {
            await Disconnect();
        }

        private async Task Disconnect()
        {
            var disconnected = await _commandExecutor.OnDisconnectAsyncCommand(CancellationToken.None);

            if (disconnected.IsFailure)
            {
                Notify(disconnected);
                return;
            }

            _currentDevice.SetConfigurationTypeNotSet();
        }

        private async void OnOpenOffline(object sender, RoutedEventArgs e)
        {
            if (!(ModelList.SelectedItem is string model))
            {
                return;
            }

            if (_currentDevice.Connected)
            {
                await Disconnect();
            }

            var configuration = ConfigurationCatalogue.Load(model);

            if (configuration.IsFailure)
            {
                Notify(configuration);
                return;
            }

            _currentDevice.InitializeOffline(ConfigurationCatalogue.Version(configuration.Value));
            _currentDevice.SetConfigurationTypeOffline();

            OpenConfiguration(configuration);
        }

        private void OpenConfiguration(Result<XmlConfiguration> configuration)
        {
            // Stored even on failure, so a later save to file carries that error.
            _configuration = configuration;
            // Views are cleared before the check, so a failed open never leaves the previous views
            // on screen. The vault and messenger are cleared only on success, though.
            Views.ItemsSource = null;

            if (configuration.IsFailure)
            {
                Notify(configuration);
                return;
            }

            Messenger.Instance.UnRegisterAll();
            PropertyVault.Default.Clear();
            PropertyVault.Default.ClearDependenciesList();

            Views.ItemsSource = configuration.Value.GeneratedViewsList
                .Select(view => new KeyValuePair<string, ObservableCollection<ControlBase>>(view.Name, Generators.GenerateControls(view.UiControls)))
                .ToList();

            // Rules are assigned only after every view's controls have been generated.
            PropertyVault.Default.AssignRules(configuration.Value.RulesConfiguration.Rules);
        }

        private async void OnRead(object sender, RoutedEventArgs e)
        {
            await Read();
        }

        private async Task Read()
        {
            var values = await _commandExecutor.OnReadConfigurationAsyncCommand(CancellationToken.None);

            if (values.IsFailure)
            {
                Notify(values);
                return;
            }

            // No success text is given, so only a failed update shows a message.
            Notify(await PropertyVault.Default.UpdatePropertyVaultWithNewValues(values.Value));
        }

        private async void OnSaveToDevice(object sender, RoutedEventArgs e)
        {
            var changes = PropertyVault.Default.ResolveChanges();

            if (changes.IsFailure)
            {
                Notify(changes);
                return;
            }

            var stored = await _commandExecutor.OnStoreConfigurationAsyncCommand(changes.Value, CancellationToken.None);

            // Changes are committed only when the store succeeds, so after a failure they stay
            // pending and the next save resolves them again.
            if (stored.IsSuccess)
            {
                PropertyVault.Default.CommitAll();
            }

            Notify(stored, "The configuration was saved to the device");
        }

        private async void OnSaveToFile(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = CfgFilter };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            Notify(await _commandExecutor.OnStoreConfigurationToFileAsyncCommand(_configuration, dialog.FileName, CancellationToken.None),
                "The configuration was saved to " + dialog.FileName);
        }

        private void OnLoadFromFile(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = CfgFilter };

            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            var portation = FileStore.Instance.SemiColonSeparatedDeserialize(dialog.FileName, true);

            if (portation.IsFailure)
            {
                Notify(portation);
                return;
            }

            // This only updates the vault. Nothing reaches the device until Save to device.
            Notify(PropertyVault.Default.SetProperties(portation.Value));
        }

        private async void OnResetToDefault(object sender, RoutedEventArgs e)
        {
            var reset = await _commandExecutor.OnResetToDefaultAsyncCommand(CancellationToken.None);

            if (reset.IsFailure)
            {
                Notify(reset);
                return;
            }

            // Re-reads after the reset so the views show the values now on the device.
            await Read();
        }

        private async void OnReboot(object sender, RoutedEventArgs e)
        {
            Notify(await _commandExecutor.OnRebootAsyncCommand(CancellationToken.None), "The device is rebooting");
        }

        private void OnDeviceServices(object sender, RoutedEventArgs e)
        {
            if (!_currentDevice.Connected)
            {
                Notify(Result.Fail("Device not connected"));
                return;
            }

            new DeviceServicesWindow { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Failures are always logged and broadcast. A success is announced only when text is
        /// given; otherwise it is silent.
        /// </summary>
        internal static void Notify(Result result, string success = null)
        {
            if (result.IsFailure)
            {
                Log.Warn(result.Error);
                Messenger.Instance.Send(MessageNotificationEventArgs.Failure(result.Error));
            }
            else if (success != null)
            {
                Messenger.Instance.Send(MessageNotificationEventArgs.Success(success));
            }
        }
    }
}
