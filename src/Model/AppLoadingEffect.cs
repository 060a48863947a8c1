/*
 * Start and Stop set one shared flag; calls do not nest, so one Stop clears it even while another
 * Start's work still runs.
 */
using EvriRa.Interface;
using nthLink.SDK.Model;

namespace EvriRa.Model
{
    /// <summary>
    /// The flag that the windows' LoadAnimation follows.
    /// </summary>
    internal class AppLoadingEffect : NotifyPropertyChangedBase, IAppLoadingEffect
    {
        private bool isLoading;
        public bool IsLoading { get => isLoading; private set => SetProperty(ref isLoading, value); }

        public void Start() => IsLoading = true;

        public void Stop() => IsLoading = false;
    }
}
