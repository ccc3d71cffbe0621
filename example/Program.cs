/*
 * Reads a configuration file named by the first argument, sends the remaining position:state
 * arguments to the cabinet-state API through MelroroAPI, logs them as serial input and prints the
 * active port count. It then lists output changes since serial 0, resets the outputs, and lists
 * only changes above the highest serial printed so far, so the second listing leaves out what the
 * first one showed. A ConfigurationException prints its message and exits with 1.
 */
using symeRel.Core;

// Syncs position:state pairs to the cabinet-state API, then reads back ports and output changes.
// Run: dotnet run --project example -- example/example.conf 1:1 2:0 3:1
try
{
    var configuration = new Configuration(File.ReadAllLines(args[0]));
    var url = configuration.GetValue("ApiUrl").ThrowOnInvalidValue().GetValueOrDefault("");
    var key = configuration.GetValue("ApiKey").ThrowOnInvalidValue().GetValueOrDefault("");
    // CabinetId is optional and falls back to 1, unlike the URL and key, which must be set.
    var cabinetId = configuration.GetValue("CabinetId").GetValueOrDefault(1);
    var api = new MelroroAPI(url, key);

    var pairs = args.Skip(1).ToList();
    // Each pair is split on ':', so "3:1" becomes position 3 with state 1.
    var states = pairs.Select(pair => pair.Split(':')).Select(parts => new PositionState(int.Parse(parts[0]), int.Parse(parts[1])));
    api.SyncInputState(new SyncInputStateCommand(cabinetId, true, states));
    api.LogSerialInput(new LogSerialInputCommand(cabinetId, string.Join(" ", pairs)));
    Console.WriteLine($"Active ports: {api.ActivePorts(cabinetId)}");

    var highest = Print("Output changes since serial 0:", api.OutputState(cabinetId, 0), 0);
    api.ResetOutputState(new ResetOutputStateCommand(cabinetId));
    Print($"Output changes since serial {highest}, after the reset:", api.OutputState(cabinetId, highest), highest);
    return 0;
}
catch (ConfigurationException exception)
{
    Console.WriteLine(exception.Message);
    return 1;
}

// Returns the largest serial seen, starting from the passed value so an empty list hands it back
// unchanged; serials 4, 5, 6 with highest 0 give 6.
static int Print(string heading, IEnumerable<OutputStateResponse> changes, int highest)
{
    Console.WriteLine(heading);
    foreach (var change in changes)
    {
        Console.WriteLine($"  position {change.Position}: state {change.State} (serial {change.Serial})");
        highest = Math.Max(highest, change.Serial);
    }

    return highest;
}
