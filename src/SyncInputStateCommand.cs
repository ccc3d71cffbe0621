/*
 * Bundles a cabinet id, an UpdateSerial flag and position states, which MelroroAPI.SyncInputState
 * serializes to JSON and posts.
 */
using System.Collections.Generic;

namespace symeRel.Core
{
    public class SyncInputStateCommand
    {
        public int CabinetId { get; set; }
        public bool UpdateSerial { get; set; }
        /// <summary>
        /// Written out as a JSON array; a lazy sequence is enumerated only when the command is
        /// serialized.
        /// </summary>
        public IEnumerable<PositionState> States { get; set; }

        public SyncInputStateCommand(int cabinetId, bool updateSerial, IEnumerable<PositionState> states)
        {
            CabinetId = cabinetId;
            UpdateSerial = updateSerial;
            States = states;
        }
    }
}
