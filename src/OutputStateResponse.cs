/*
 * One entry of the output-state reply: a position, its state and a serial.
 */
namespace symeRel.Core
{
    public class OutputStateResponse
    {
        public int Position { get; set; }
        public int State { get; set; }
        public int Serial { get; set; }
    }
}
