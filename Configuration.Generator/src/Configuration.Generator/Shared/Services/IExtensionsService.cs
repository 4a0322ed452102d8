/*
 * Declares a registry of keys indexed by spec id, with lookup, registration, removal and refresh.
 */
using Configuration.Generator.Spec;

using System.Collections.Generic;

namespace Configuration.Generator.Shared.Services
{
    public interface IExtensionsService
    {
        Dictionary<int, Key> Keys { get; }

        /// <summary>
        /// Returns an IKey rather than a bool, so callers get the key's details along with the
        /// result.
        /// </summary>
        IKey CanUse(int specId);

        bool Register(Key newKey);

        bool RemoveKey(Key key);

        void RefreshKeys();
    }
}
