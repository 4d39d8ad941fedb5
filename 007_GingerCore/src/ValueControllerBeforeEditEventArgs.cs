namespace GingerCore
{
    /// <summary>
    /// Raised before an editor opens its own dialog; a handler that edits the value itself sets
    /// IgnoreStandartProcedure.
    /// </summary>
    public class ValueControllerBeforeEditEventArgs : ValueControllerEventArgs
    {
        public ValueControllerBeforeEditEventArgs(ValueController controller) : base(controller)
        {
        }

        public bool IgnoreStandartProcedure { get; set; }
    }
}
