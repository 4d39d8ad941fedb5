namespace LanbeVex
{
    /// <summary>
    /// Asks the handlers about a tab; Result holds their answer.
    /// </summary>
    public class BitButtnTabAndBoolEventArgs : DMBoolEventArgs
    {
        public BitButtnTabAndBoolEventArgs()
        {
        }

        public BitButtnTabAndBoolEventArgs(BitButtonTab tab)
        {
            Tab = tab;
        }

        public BitButtnTabAndBoolEventArgs(BitButtonTab tab, bool result) : base(result)
        {
            Tab = tab;
        }

        public BitButtonTab Tab { get; set; }
    }
}
