// Stand-in of the fleet server: an ASP.NET Core app on 127.0.0.1 that answers the routes the
// app's services call, from an in-memory store seeded from seed.json.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    /// <summary>Builds and starts the server; tests start it in-process on a free port.</summary>
    public static class ApiServerHost
    {
        /// <summary>Starts a server with a fresh store on the port (0: a free one) and gives its base address.</summary>
        public static async Task<string> StartAsync(int port = 0)
        {
            return BaseAddress(await StartAppAsync(port));
        }

        internal static async Task<WebApplication> StartAppAsync(int port)
        {
            // No watch of the settings files: each server started in a test would hold a file watcher.
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            VehicleOnlineRoutes.AddServices(builder);
            var app = builder.Build();

            var store = FleetStore.Load();
            var vehicles = VehicleManagementStore.Load();
            AuthenticationRoutes.Map(app, store, vehicles);
            HomeRoutes.Map(app, store);
            VehicleHideRoutes.Map(app, store, vehicles);
            VehicleGroupRoutes.Map(app, store, vehicles);
            var transport = TransportStore.Load();
            TransportRoutes.Map(app, store, vehicles, transport);
            TransportOrderRoutes.Map(app, vehicles, transport, TransportOrderStore.Load());
            DeliveryRoutes.Map(app, store, vehicles, DeliveryRoutes.Load());
            ExpenseRoutes.Map(app, vehicles, DirectionRoutes.Load(), ExpenseRoutes.Load());
            KpiRoutes.Map(app, store, KpiStore.Load());
            MaintenanceRoutes.Map(app, vehicles, MaintenanceStore.Load(vehicles));
            EngineControlRoutes.Map(app, store, vehicles);
            PaperRoutes.Map(app, vehicles, PaperRoutes.Load());
            AgencyRoutes.Map(app);
            VehicleOnlineRoutes.Map(app, vehicles);
            var cameras = CameraStore.Load();
            CameraRoutes.Map(app, vehicles, cameras);
            CompanyRoutes.Map(app, store);
            RouteRoutes.Map(app, vehicles, RouteRoutes.Load());
            PlaybackRoutes.Map(app, vehicles, PlaybackRoutes.Load(), cameras);
            DirectionRoutes.Map(app, store, vehicles, DirectionRoutes.Load());
            MenuRoutes.Map(app, store, MenuStore.Load());
            AlertRoutes.Map(app, store);
            GeocodeRoutes.Map(app, store);
            SignInRoutes.Map(app, store);
            ReportRoutes.Map(app);
            FuelRoutes.Map(app);
            BehaviorRoutes.Map(app, store, transport);
            SupportRoutes.Map(app, store, SupportStore.Load());

            await app.StartAsync();
            return app;
        }

        internal static string BaseAddress(WebApplication app)
        {
            return app.Urls.First().TrimEnd('/') + "/";
        }
    }
}
