/*
 * Runs MelroroAPI against the CabinetStateApi server, which StandInFixture builds in-process once
 * per test class and every test shares. Because the server's CabinetStore is shared, each test
 * uses its own cabinet id so inputs and outputs do not mix. The wrong-key test also names cabinet
 * 1, but its request is turned away before reaching the store. Results are read back through the
 * client, except the serial log, which is read from the server's store.
 */
using System.Net;
using CabinetStateApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using symeRel.Core;
using Xunit;

namespace symeRel.Core.Tests
{
    /// <summary>
    /// Starts the stand-in of the cabinet-state API server in-process on a free loopback port.
    /// </summary>
    public sealed class StandInFixture : IDisposable
    {
        public StandInFixture()
        {
            // Port 0 lets the system pick a free port. App.Urls shows the bound port only once
            // StartAsync has run, so BaseUrl must be set after the start.
            this.App = Program.Build("http://127.0.0.1:0", "secret");
            this.App.StartAsync().GetAwaiter().GetResult();
            this.BaseUrl = this.App.Urls.Single() + "/";
        }

        public WebApplication App { get; }
        public string BaseUrl { get; }

        public void Dispose() => this.App.StopAsync().GetAwaiter().GetResult();
    }

    public class MelroroAPITests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _standIn;
        private readonly MelroroAPI _api;

        public MelroroAPITests(StandInFixture standIn)
        {
            this._standIn = standIn;
            this._api = new MelroroAPI(standIn.BaseUrl, "secret");
        }

        private void Sync(int cabinetId, params int[] states)
        {
            // PositionState is qualified because CabinetStateApi declares one too. Positions are
            // numbered from 1 by index, so Sync(1, 1, 0, 1, 1) sets positions 1 to 4 to 1, 0, 1,
            // 1, and three of them are non-zero.
            var positions = states.Select((state, index) => new symeRel.Core.PositionState(index + 1, state));
            this._api.SyncInputState(new SyncInputStateCommand(cabinetId, true, positions));
        }

        [Fact]
        public void SyncInputState_ThenActivePortsCountsTheSetInputs()
        {
            this.Sync(1, 1, 0, 1, 1);

            Assert.Equal(3, this._api.ActivePorts(1));
        }

        [Fact]
        public void OutputState_ReturnsTheChangesAboveTheSerial()
        {
            this.Sync(2, 1, 0, 1);

            var all = this._api.OutputState(2, 0).ToList();
            Assert.Equal(new[] { (1, 1), (2, 0), (3, 1) }, all.Select(change => (change.Position, change.State)));
            // Using the first change's serial as the bound leaves exactly the other two changes,
            // in order.
            var later = this._api.OutputState(2, all[0].Serial).ToList();
            Assert.Equal(new[] { all[1].Serial, all[2].Serial }, later.Select(change => change.Serial));
        }

        [Fact]
        public void ResetOutputState_AfterASyncOnTheSameClientSetsEachOutputToZero()
        {
            this.Sync(3, 1, 1);
            // Starting from the highest serial after the sync makes the next query return only the
            // changes the reset adds.
            var highest = this._api.OutputState(3, 0).Max(change => change.Serial);

            this._api.ResetOutputState(new ResetOutputStateCommand(3));

            var resets = this._api.OutputState(3, highest).ToList();
            Assert.Equal(new[] { (1, 0), (2, 0) }, resets.Select(change => (change.Position, change.State)));
        }

        [Fact]
        public void LogSerialInput_ReachesTheServerWithItsCabinetAndText()
        {
            this._api.LogSerialInput(new LogSerialInputCommand(4, "IN 1:1"));

            // CabinetStore is the same singleton instance the endpoints write to, so its SerialLog
            // shows what the server received.
            Assert.Contains("cabinet 4: IN 1:1", this._standIn.App.Services.GetRequiredService<CabinetStore>().SerialLog);
        }

        [Fact]
        public void AWrongApiKey_SurfacesAsWebException()
        {
            var api = new MelroroAPI(this._standIn.BaseUrl, "wrong");

            var error = Assert.Throws<WebException>(() => api.ActivePorts(1));
            // The server's 401 for a wrong API-KEY header is expected to reach the caller as a
            // WebException whose response carries that status.
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
        }
    }
}
