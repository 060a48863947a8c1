using System;

namespace EvriRa.Interface
{
    /// <summary>
    /// Gets and sets string values by key. SetRegister returns a bool, and an event announces
    /// changes.
    /// </summary>
    internal interface IWindowsRegister
    {
        event Action<string, string> RegisterChanged;
        bool SetRegister(string key, string value);
        string GetRegister(string key);
    }
}
