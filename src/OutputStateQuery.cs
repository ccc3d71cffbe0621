namespace symeRel.Core
{
    /// <summary>
    /// Query shape for output changes; MelroroAPI builds the query string directly.
    /// </summary>
    public class OutputStateQuery
    {
        public int CabinetId { get; set; }
        public int SerialGreaterThan { get; set; }
    }
}
