/*
 * Pairs a position with its state; SyncInputStateCommand sends a collection of these in States.
 */
namespace symeRel.Core
{
    public class PositionState
    {
        public PositionState(int position, int state)
        {
            this.Position = position;
            this.State = state;

        }

        public int Position { get; set; }
        public int State { get; set; }
    }
}
