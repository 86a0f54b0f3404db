namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject
{
    /// <summary>
    /// One alias device in the CRC distribution list: its SDS id, its name ("Not Available!" when
    /// the project holds no device of that id) and whether it takes part in the distribution.
    /// </summary>
    public class CRCDistributionItem
    {
        public CRCDistributionItem(int sdsId, string name, bool isCheck)
        {
            SdsId = sdsId;
            Name = name;
            IsCheck = isCheck;
        }

        public int SdsId { get; set; }

        public string Name { get; set; }

        public bool IsCheck { get; set; }
    }
}
