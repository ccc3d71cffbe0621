/*
 * Carries a cabinet number and raw serial text, which MelroroAPI.LogSerialInput serializes to JSON
 * and posts.
 */
namespace symeRel.Core
{
    public class LogSerialInputCommand
    {
        public int Cabinet { get; set; }
        public string Data { get; set; }

        public LogSerialInputCommand(int cabinet, string data)
        {
            Cabinet = cabinet;
            Data = data;
        }
    }
}
