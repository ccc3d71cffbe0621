// Stand-in for the cabinet-state API server that MelroroAPI (src/) calls; the real server commands the
// cabinets and can't be had here. Written from the client's calls alone, it keeps each cabinet's state in
// memory and, as nobody else sets outputs here, mirrors synced inputs to outputs.
// Start: dotnet run --project stubs/CabinetStateApi -- http://127.0.0.1:5080 secret
namespace CabinetStateApi
{
    public record PositionState(int Position, int State);
    public record SyncInputState(int CabinetId, bool UpdateSerial, List<PositionState> States);
    public record LogSerialInput(int Cabinet, string Data);
    public record ResetOutputState(int CabinetId);
    public record OutputChange(int Position, int State, int Serial);

    public class CabinetStore
    {
        private readonly Dictionary<int, Dictionary<int, int>> _inputs = new();
        private readonly Dictionary<int, List<OutputChange>> _outputs = new();
        private int _serial;

        public List<string> SerialLog { get; } = new();

        public void Sync(SyncInputState command)
        {
            lock (this)
            {
                var inputs = Get(_inputs, command.CabinetId);
                foreach (var input in command.States)
                {
                    inputs[input.Position] = input.State;
                    if (command.UpdateSerial)
                    {
                        Get(_outputs, command.CabinetId).Add(new OutputChange(input.Position, input.State, ++_serial));
                    }
                }
            }
        }

        public int ActivePorts(int cabinetId)
        {
            lock (this)
            {
                return Get(_inputs, cabinetId).Values.Count(state => state != 0);
            }
        }

        public List<OutputChange> OutputState(int cabinetId, int serialGreaterThan)
        {
            lock (this)
            {
                return Get(_outputs, cabinetId).Where(change => change.Serial > serialGreaterThan).ToList();
            }
        }

        public void Reset(ResetOutputState command)
        {
            lock (this)
            {
                var outputs = Get(_outputs, command.CabinetId);
                foreach (var position in outputs.Select(change => change.Position).Distinct().Order().ToList())
                {
                    outputs.Add(new OutputChange(position, 0, ++_serial));
                }
            }
        }

        public void Log(LogSerialInput command)
        {
            var line = $"cabinet {command.Cabinet}: {command.Data}";
            Console.WriteLine(line);
            lock (this)
            {
                SerialLog.Add(line);
            }
        }

        private static T Get<T>(Dictionary<int, T> cabinets, int cabinetId) where T : new()
        {
            if (!cabinets.TryGetValue(cabinetId, out var cabinet))
            {
                cabinets[cabinetId] = cabinet = new T();
            }

            return cabinet;
        }
    }

    public static class Program
    {
        public static void Main(string[] args) => Build(args[0], args[1]).Run();

        /// <summary>
        /// Builds the server on a URL such as http://127.0.0.1:5080, answering 401 to any other API key.
        /// </summary>
        public static WebApplication Build(string url, string apiKey)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            var store = new CabinetStore();
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                if (context.Request.Headers["API-KEY"] != apiKey)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }

                await next();
            });
            app.MapPost("/v1/cabinet-state/commands/sync-input-state", (SyncInputState command) => store.Sync(command));
            app.MapPost("/v1/cabinet-state/commands/log-serial-input", (LogSerialInput command) => store.Log(command));
            app.MapPost("/v1/cabinet-state/commands/reset-output-state", (ResetOutputState command) => store.Reset(command));
            app.MapGet("/v1/cabinet-state/query/active-ports", (int cabinetId) => new { Ports = store.ActivePorts(cabinetId) });
            app.MapGet("/v1/cabinet-state/query/output-state", (int cabinetId, int serialGreaterThan) => store.OutputState(cabinetId, serialGreaterThan));
            return app;
        }
    }
}
