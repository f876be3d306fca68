namespace Torrimex.Navsuite.CommandQueue
{
    /// <summary>
    /// A command queued to a Navsuite server (the model server, the data cache server), which runs it.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Applies the command; throws when the server refuses it.
        /// </summary>
        void Execute();
    }
}
