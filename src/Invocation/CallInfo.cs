namespace Invocation
{
    /// <summary>
    /// One call handed to ICommandInvoker.Invoke. Nothing in the program fills it.
    /// </summary>
    public class CallInfo
    {
    }
}
