/*
 * Turns one hardware-version pattern string into a collection of separate version strings.
 */
using System.Collections.Generic;

namespace Configuration.Generator.Interpreters
{
    public interface IHardwareVersionInterpreter
    {
        ICollection<string> ParseHardwareVersions(string pattern);
    }
}
