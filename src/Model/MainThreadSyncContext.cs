/*
 * Runs an action on the application's dispatcher thread: directly when already on it, otherwise
 * queued with BeginInvoke and awaited until it has run.
 */
using nthLink.Header.Interface;
using System.Windows;

namespace EvriRa.Model
{
    public class MainThreadSyncContext : IMainThreadSyncContext
    {
        public async Task Post(Action action)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                await Application.Current.Dispatcher.BeginInvoke(action);
            }
        }
    }


}
