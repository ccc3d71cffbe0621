/*
 * Holds the port count that MelroroAPI.ActivePorts reads from the JSON reply.
 */
namespace symeRel.Core
{
    public class ActivePortsResponse
    {
        public int Ports { get; set; }
    }
}
