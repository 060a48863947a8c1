/*
 * Each call opens the registry subkey afresh and disposes it before returning; successful writes
 * are announced through RegisterChanged.
 */
using EvriRa.Interface;
using Microsoft.Win32;
using System;

namespace EvriRa.Model
{
    /// <summary>
    /// Reads and writes string settings under HKLM\SOFTWARE\EvriRa.
    /// </summary>
    internal class RegisterImp : IWindowsRegister
    {
        private static readonly string path = @"SOFTWARE\EvriRa";

        public event Action<string, string>? RegisterChanged;

        public string GetRegister(string key)
        {
            using (var hklmKey = Registry.LocalMachine.OpenSubKey(path))
            {
                // A missing subkey, a missing value, or a value of a non-string type such as a
                // DWORD yields an empty string.
                if (hklmKey?.GetValue(key) is string val)
                {
                    return val;
                }
            }
            return string.Empty;
        }

        public bool SetRegister(string key, string value)
        {
            // The subkey is opened writable but never created, so a missing subkey returns false
            // and raises no event.
            using (var hklmKey = Registry.LocalMachine.OpenSubKey(path, true))
            {
                if (hklmKey is null)
                    return false;
                hklmKey.SetValue(key, value);
                RegisterChanged?.Invoke(key, value);
                return true;
            }
        }
    }
}
