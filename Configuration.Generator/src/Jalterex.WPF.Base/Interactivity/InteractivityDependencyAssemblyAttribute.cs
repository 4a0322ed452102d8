using System;

namespace Jalterex.WPF.Base.Interactivity
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class InteractivityDependencyAssemblyAttribute : Attribute
    {
        public InteractivityDependencyAssemblyAttribute(string assemblyPath)
        {
            AssemblyPath = assemblyPath;
        }

        public string AssemblyPath { get; }
    }
}
