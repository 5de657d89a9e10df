using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Bratera.Device;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.ViewModels;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Tests.Storage;
using NoteDeFraisPortable.WebService;

namespace NoteDeFraisPortable.Tests.ViewModelJobs
{
    /// <summary>
    /// ViewModel.Current is static, so the runs that build a ViewModel run alone, not beside other tests.
    /// </summary>
    [Xunit.CollectionDefinition(Name, DisableParallelization = true)]
    public class RunningViewModelCollection
    {
        public const string Name = "Running ViewModel";
    }

    /// <summary>
    /// The real ViewModel built as the app builds it: new ViewModel(appContainer, client, localDb, device, webAuthenticator),
    /// with the local database on a file and the client pointed at the server stand-in on 127.0.0.1 (the code's own
    /// "other server" path, BrateraClient.GetApiDefaultUrl(customServiceUrl)).
    /// </summary>
    internal sealed class ViewModelHost : IDisposable
    {

        private readonly string path = Path.Combine(Path.GetTempPath(), "ndf-vm-" + Guid.NewGuid() + ".db3");
        private readonly string serverDirectory = Path.Combine(Path.GetTempPath(), "ndf-server-" + Guid.NewGuid());
        private readonly BrateraServer.Server server;
        private readonly Container container = new Container();

        public ViewModelHost()
        {
            server = new BrateraServer.Server(serverDirectory).Start();
            Db = new LocalDataBaseTests.FileDataBase(path);
            Device = DeviceStandIn.Create();
            var client = new BrateraClient(BrateraClient.GetApiDefaultUrl(server.BaseAddress), null,
                BrateraClient.BuildUserAgent("Android", "1.0", "14", Guid.NewGuid()));
            Model = new NoteDeFraisPortable.Model.ViewModel(container, client, Db, Device, null);
        }

        public CommonLocalDataBase Db { get; }

        public IDevice Device { get; }

        public NoteDeFraisPortable.Model.ViewModel Model { get; }

        /// <summary>The dispatcher the pages hand to the ViewModel: the UI action runs at once.</summary>
        public static void Dispatch(Action action) => action();

        /// <summary>
        /// Logs in through the server, then loads what the local database holds, as the splash screen does. The
        /// company settings are those a sync keeps on the phone: no project required unless the test says so.
        /// </summary>
        public async Task<TryLoginResult> LogInAndLoad(Dictionary<string, string> companySettings = null)
        {
            var settings = new Dictionary<string, string> { ["ProjectAlwaysMandatory"] = "False", ["ProjectOrDropdownAlwaysMandatory"] = "False" };
            foreach (var setting in companySettings ?? new Dictionary<string, string>())
                settings[setting.Key] = setting.Value;
            Device.SetSetting("CompanySettings", settings.ToSerializedString(SerializationType.Json));
            var result = await Model.TryLogin("ann@acme.example", "Secret-2024");
            await Model.InitViewModel(Dispatch);
            return result;
        }

        /// <summary>
        /// The phone's runtime knows the legacy code pages (StringExtensions.RemoveDiacritics asks for ISO-8859-8);
        /// on .NET they come from the code-pages provider.
        /// </summary>
        [ModuleInitializer]
        internal static void RegisterCodePages() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// ViewModel.Current is static: once the run ends, no ViewModel is current any more.
        /// </summary>
        public void Dispose()
        {
            container.Init(null);
            server.Dispose();
            (Db as IDisposable)?.Dispose();
            File.Delete(path);
            Directory.Delete(serverDirectory, true);
        }

        /// <summary>
        /// What the app's container does for the ViewModel: ViewModel.Current resolves the accessor it registers.
        /// </summary>
        private sealed class Container : IAppContainer, IViewModelAccessor
        {
            public IViewModel ViewModel { get; private set; }

            public void Init(IViewModel viewModel) => ViewModel = viewModel;

            public object Resolve(Type type) => type == typeof(IViewModelAccessor) ? this : null;

            public T Resolve<T>() => Resolve(typeof(T)) is T instance ? instance : default;
        }

        /// <summary>
        /// The phone: settings kept in memory, the network available, every other call answered with its
        /// type's default (no UI in these runs).
        /// </summary>
        public class DeviceStandIn : DispatchProxy
        {
            private readonly ConcurrentDictionary<string, string> settings = new ConcurrentDictionary<string, string>();

            public static IDevice Create() => Create<IDevice, DeviceStandIn>();

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                switch (targetMethod.Name)
                {
                    case nameof(IDevice.GetSetting):
                        return settings.TryGetValue((string)args[0], out var value) ? value : null;
                    case nameof(IDevice.SetSetting):
                        if (args[1] == null) settings.TryRemove((string)args[0], out _);
                        else settings[(string)args[0]] = (string)args[1];
                        return null;
                    case nameof(IDevice.GetIsNetworkConnectionAvailable):
                        return true;
                }

                var type = targetMethod.ReturnType;
                if (type == typeof(void)) return null;
                if (type == typeof(Task)) return Task.CompletedTask;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    var result = type.GetGenericArguments()[0];
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                        .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
                }
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
