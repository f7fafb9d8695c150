/*
 * Declares a contract that invokes an array of call descriptions, passing one argument array
 * alongside them.
 */
namespace Dispatching
{
    public interface ICommandInvoker
    {
        void Invoke(Invocation.CallInfo[] calls, object[] args);
    }
}
