namespace GingerCore
{
    /// <summary>
    /// A component that does one job: the values it works on go into ExecuteContext, Execute
    /// runs it and ExecuteResult tells whether it succeeded.
    /// </summary>
    public interface IGingerExecutableComponent : IGingerComponent
    {
        GingerContext ExecuteContext { get; }

        bool ExecuteResult { get; }

        void Execute();
    }
}
