// Stand-in for the Windows BLE stack: Windows.Foundation async operations and events, and the
// AsTask/GetAwaiter extensions (System.WindowsRuntimeSystemExtensions) that let callers await them.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>
    /// Empty in this stub, unlike Windows.Foundation's IAsyncOperation, which has Status, Completed
    /// and GetResults; AsTask here accepts only AsyncOperation instances.
    /// </summary>
    public interface IAsyncOperation<TResult>
    {
    }

    internal class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        internal readonly Task<TResult> m_task;
        internal AsyncOperation(Task<TResult> _task) { m_task = _task; }
        internal static IAsyncOperation<TResult> Run(Func<TResult> _work) => new AsyncOperation<TResult>(Task.Run(_work));
        internal static IAsyncOperation<TResult> Done(TResult _result) => new AsyncOperation<TResult>(Task.FromResult(_result));
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task<TResult> AsTask<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
            => ((global::Windows.Foundation.AsyncOperation<TResult>)source).m_task;

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
            => source.AsTask().GetAwaiter();
    }
}
