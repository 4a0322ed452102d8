/*
 * Defines the common base for view sections and a plain subtype used for generic views. Every
 * instance receives an Id from a process-wide counter at construction, which gives each new object
 * a distinct sequential number. Because Id is never serialized, the numbers depend on creation
 * order and can differ between loads. The constructor also starts UiControls empty and sets
 * Orientation to Vertical before XmlSerializer applies any values from the file.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Xml.Serialization;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class ViewConfiguration : ViewConfigurationBase
    {
    }

    public abstract class ViewConfigurationBase : IVisibilityConfiguration
    {
        /// <summary>
        /// Starts at -1 so the first instance created gets Id 0, the next gets 1, and so on.
        /// </summary>
        private static int _id = -1;

        [XmlIgnore]
        public int Id { get; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public Orientation Orientation { get; set; }

        [XmlElement(ElementName = "UiControl")]
        public List<UiControl> UiControls { get; set; }

        [XmlAttribute]
        public int VisibilityDependOnId { get; set; }

        [XmlAttribute]
        public string VisibilityDependOnValues { get; set; }

        [XmlAttribute]
        public string InvisibilityDependOnValues { get; set; }

        [XmlAttribute]
        public string EnableOnValues { get; set; }

        [XmlAttribute]
        public string DisableOnValues { get; set; }

        protected ViewConfigurationBase()
        {
            UiControls = new List<UiControl>();
            // Interlocked.Increment keeps the counter step atomic, so objects built on different
            // threads still receive distinct Ids.
            Id = Interlocked.Increment(ref _id);
            Orientation = Orientation.Vertical;
        }
    }
}
