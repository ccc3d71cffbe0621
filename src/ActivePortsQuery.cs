namespace symeRel.Core
{
    /// <summary>
    /// Query shape for active ports; MelroroAPI builds this query string directly instead.
    /// </summary>
    public class ActivePortsQuery
    {
        public int CabinetId { get; set; }
    }
}
