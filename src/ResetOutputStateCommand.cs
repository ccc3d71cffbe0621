/*
 * Names the cabinet whose output state MelroroAPI.ResetOutputState posts a reset for.
 */
namespace symeRel.Core
{
    public class ResetOutputStateCommand
    {
        public int CabinetId { get; set; }

        public ResetOutputStateCommand(int cabinetId)
        {
            CabinetId = cabinetId;
        }
    }
}
