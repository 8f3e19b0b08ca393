namespace Nice.Com
{
    /// <summary>
    /// Specifies the end of async run.
    /// </summary>
    public enum AsyncRunOption
    {
        /// <summary>
        /// Async running state.
        /// </summary>
        Standby,
        /// <summary>
        /// end of task.
        /// </summary>
        Stop,
        /// <summary>
        /// End of task, but the task is in a handled state.
        /// </summary>
        Escape
    }
}
