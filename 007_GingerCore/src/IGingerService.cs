namespace GingerCore
{
    /// <summary>
    /// A component that lives while the program runs; it starts after the main form is ready and
    /// ends when the program closes.
    /// </summary>
    public interface IGingerService : IGingerComponent
    {
        void RunStartWorkMethods();

        void RunEndWorkMethods();
    }
}
