using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using Jalterex.WPF.Base.Interactivity;

[assembly: AssemblyCompany("Jalterex")]
[assembly: AssemblyProduct("Jalterex")]
[assembly: AssemblyCopyright("Copyright © Jalterex 2014")]
[assembly: AssemblyTrademark("Jalterex")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
[assembly: NeutralResourcesLanguage("en")]

[assembly: InteractivityDependencyAssembly(
    "..\\..\\..\\Jalterex.Configurator\\External\\Prism Xaml Behaviours\\XamlBehavioursWpf.dll")]
