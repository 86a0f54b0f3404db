// Stand-in for two of Visual Studio's services that the VS Shell library asks its global service
// provider for when a dialog page is made: the task scheduler service (SVsTaskSchedulerService), for
// the process's joinable task context (ThreadHelper.JoinableTaskContext; Visual Studio makes it on its
// main thread, here the host makes it; no task is scheduled through the service here), and the async
// service provider (SAsyncServiceProvider: the library's managed interface answers from the host's
// service provider; the COM interface, which a package's SetSite asks for, hands out no task here).
using System;
using Microsoft.VisualStudio.Shell;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Threading;

namespace Host
{
    public class TaskSchedulerService : IVsTaskSchedulerService, IVsTaskSchedulerService2
    {
        // The host makes the context that ThreadHelper then hands out (the analyzer's rule is for packages).
#pragma warning disable VSSDK005
        private readonly JoinableTaskContext context = new JoinableTaskContext();
#pragma warning restore VSSDK005

        public object GetAsyncTaskContext() { return context; }

        public object GetTaskScheduler(uint context) { return TaskScheduler.Default; }

        public IVsTask CreateTask(uint context, IVsTaskBody pTaskBody) { throw NotScheduled(); }
        public IVsTask CreateTaskEx(uint context, uint options, IVsTaskBody pTaskBody, object pAsyncState) { throw NotScheduled(); }
        public IVsTask ContinueWhenAllCompleted(uint context, uint dwTasks, IVsTask[] pDependentTasks, IVsTaskBody pTaskBody) { throw NotScheduled(); }
        public IVsTask ContinueWhenAllCompletedEx(uint context, uint dwTasks, IVsTask[] pDependentTasks, uint options, IVsTaskBody pTaskBody, object pAsyncState) { throw NotScheduled(); }
        public IVsTaskCompletionSource CreateTaskCompletionSource() { throw NotScheduled(); }
        public IVsTaskCompletionSource CreateTaskCompletionSourceEx(uint options, object AsyncState) { throw NotScheduled(); }

        private static NotSupportedException NotScheduled() { return new NotSupportedException("no task is scheduled through the task scheduler service here"); }
    }

    public class AsyncServices : IAsyncServiceProvider, Microsoft.VisualStudio.Shell.Interop.COMAsyncServiceProvider.IAsyncServiceProvider
    {
        private readonly System.IServiceProvider services;

        public AsyncServices(System.IServiceProvider services) { this.services = services; }

        public Task<object> GetServiceAsync(Type serviceType) { return Task.FromResult(services.GetService(serviceType)); }

        public IVsTask QueryServiceAsync(ref Guid guidService) { throw new NotSupportedException("no task is handed out for a service here"); }
    }
}
