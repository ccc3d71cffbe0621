/*
 * Wraps the cabinet-state HTTP service. GET calls on one WebClient fetch JSON replies and
 * deserialize them for active ports and output changes. POST calls on a second WebClient send
 * commands serialized to JSON. Both clients carry the same API-KEY header and base address, so
 * each relative path resolves against baseUrl. Only the POST client is given the JSON Content-Type
 * header.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;

namespace symeRel.Core
{
    public class MelroroAPI
    {
        private readonly WebClient _getClient;
        private readonly WebClient _postClient;

        public MelroroAPI(string baseUrl, string apiKey)
        {
            this._getClient = new WebClient();
            this._getClient.Headers.Add("API-KEY", apiKey);
            this._getClient.BaseAddress = baseUrl;

            this._postClient = new WebClient();
            this._postClient.Headers.Add("API-KEY", apiKey);
            this._postClient.Headers.Add(HttpRequestHeader.ContentType, "application/json");
            this._postClient.BaseAddress = baseUrl;
        }

        public int ActivePorts(int cabinetId)
        {
            // The cabinet id is placed in the query string.
            var responseData = this._getClient.DownloadString($"v1/cabinet-state/query/active-ports?CabinetId={cabinetId}");
            // Only the Ports field of the reply is returned to the caller.
            var response = JsonConvert.DeserializeObject<ActivePortsResponse>(responseData);
            return response.Ports;
        }

        public void LogSerialInput(LogSerialInputCommand command)
        {
            var data = JsonConvert.SerializeObject(command);
            // Content-Type is set again before each POST, so the body is labelled as JSON whatever
            // the header held after earlier requests.
            this._postClient.Headers[HttpRequestHeader.ContentType] = "application/json";
            this._postClient.UploadString("v1/cabinet-state/commands/log-serial-input", data);
        }

        public IEnumerable<OutputStateResponse> OutputState(int cabinetId, int serialGreaterThan)
        {
            // serialGreaterThan is sent as the SerialGreaterThan query parameter next to the
            // cabinet id.
            var results = this._getClient.DownloadString($"v1/cabinet-state/query/output-state?CabinetId={cabinetId}&SerialGreaterThan={serialGreaterThan}");
            // The reply is read as a JSON array into a list of OutputStateResponse.
            return JsonConvert.DeserializeObject<List<OutputStateResponse>>(results);
        }

        public void ResetOutputState(ResetOutputStateCommand command)
        {
            var data = JsonConvert.SerializeObject(command);
            this._postClient.Headers[HttpRequestHeader.ContentType] = "application/json";
            this._postClient.UploadString("v1/cabinet-state/commands/reset-output-state", data);
        }

        public void SyncInputState(SyncInputStateCommand command)
        {
            var data = JsonConvert.SerializeObject(command);
            this._postClient.Headers[HttpRequestHeader.ContentType] = "application/json";
            this._postClient.UploadString("v1/cabinet-state/commands/sync-input-state", data);
        }
    }
}
