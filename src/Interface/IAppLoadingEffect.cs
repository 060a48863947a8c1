using EvriRa.Enum;

namespace EvriRa.Interface
{
    /// <summary>
    /// Starts and stops a loading effect. Implementations decide what it looks like.
    /// </summary>
    internal interface IAppLoadingEffect
    {
        void Start();
        void Stop();
    }
}
