using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using log4net;
using log4net.Config;
using UI.Core;
using UI.Core.Communication.Events.Notification;
using UI.Core.Device;
using UI.Core.DiscoveringServices.Bluetooth;
using UI.Core.DiscoveringServices.Events;
using UI.Core.DiscoveringServices.Serial;
using UI.Core.EventMessenger;
using UI.Core.Helpers.Enums;

namespace Jalterex.Configurator
{
    public partial class App : Application
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ObservableCollection<ConnectedDevice> Devices { get; } = new ObservableCollection<ConnectedDevice>();

        protected override void OnStartup(StartupEventArgs e)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()),
                new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
            Log.Info("Starting");

            base.OnStartup(e);

            Messenger.Initialize(Dispatcher);

            Resources.Add(nameof(CurrentDevice), new CurrentDevice());
            Resources.Add(nameof(CommandExecutor), new CommandExecutor());

            Messenger.Instance.Subscribe<PortChangedEventArgs>(GetType(), OnPortChanged);
            Messenger.Instance.Subscribe<MessageNotificationEventArgs>(GetType(), OnMessageNotification);
            Messenger.Instance.Subscribe<CallbackNotificationEventArgs>(GetType(), OnCallbackNotification);

            SerialPortDiscoveringServiceBase.Default.Initialize();
            BluetoothDiscoveringServiceBase.Default.Initialize();
            Messenger.Instance.Send(DiscoveringServiceStateEventArgs.Run);
        }

        private async void OnPortChanged(PortChangedEventArgs e)
        {
            if (e.State == PortState.Removed)
            {
                var removed = Devices.FirstOrDefault(x => x.Port == e.PortName && x.ConnectionType == e.ConnectionType);
                if (removed != null)
                {
                    Devices.Remove(removed);
                }

                return;
            }

            var commandExecutor = (CommandExecutor)Resources[nameof(CommandExecutor)];
            var deviceInfo = await commandExecutor.OnGetDeviceInfoFromPort(e.PortName, e.ConnectionType, CancellationToken.None);

            if (deviceInfo.IsFailure)
            {
                Log.InfoFormat("No device on {0}: {1}", e.PortName, deviceInfo.Error);
                Messenger.Instance.Send(new InvalidPortEventArgs(e.PortName, e.ConnectionType));
                return;
            }

            var supportedConfiguration = ConfigurationCatalogue.Find(deviceInfo.Value.HwVersion);
            Devices.Add(ConnectedDevice.Create(e.PortName, e.ConnectionType, deviceInfo.Value, supportedConfiguration));
            Messenger.Instance.Send(new OkPortEventArgs(e.PortName, e.ConnectionType));
        }

        private void OnMessageNotification(MessageNotificationEventArgs e)
        {
            MessageBox.Show(e.Message, e.Header ?? e.NotificationType.ToString(), MessageBoxButton.OK,
                e.NotificationType == NotificationType.Failure ? MessageBoxImage.Error : MessageBoxImage.Information);
        }

        private void OnCallbackNotification(CallbackNotificationEventArgs e)
        {
            var answer = MessageBox.Show(e.Message, e.Header ?? e.NotificationType.ToString(),
                e.NotificationType == NotificationType.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.OKCancel);

            if (answer == MessageBoxResult.Yes || answer == MessageBoxResult.OK)
            {
                e.PositiveCallback?.Invoke(null);
            }
            else
            {
                e.NegativeCallback?.Invoke();
            }
        }
    }
}
