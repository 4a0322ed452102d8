/*
 * Groups the settings that make one element's visibility and enabled state depend on another
 * element's values.
 */
using Configuration.Generator.Conventions;


namespace Configuration.Generator.Shared.XmlModels
{
    public interface IVisibilityConfiguration
    {
        /// <summary>
        /// Holds the int id of the element whose values drive the string settings below.
        /// </summary>
        int VisibilityDependOnId { get; set; }
        string VisibilityDependOnValues { get; set; }
        string InvisibilityDependOnValues { get; set; }
        string EnableOnValues { get; set; }
        string DisableOnValues { get; set; }
    }
}
