/*
 * Models a geofencing view section with two parts: an output-control element and a Geozones block.
 * The Geozones block carries three integer attributes (StartId, Offset, Count) and a fixed set of
 * named UiControl elements that describe one zone's settings, along with polygon and delay
 * sub-configurations. Unlike the view types, GeozoneCollection derives from the Model base rather
 * than from ViewConfigurationBase.
 */
using System.Xml.Serialization;
using Jalterex.WPF.Base;
using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    [XmlRoot]
    public sealed class GeofencingConfiguration : ViewConfigurationBase
    {
        [XmlElement(ElementName = "OutputControl")]
        public GeozoneItem OutputControl { get; set; }

        [XmlElement(ElementName = "Geozones")]
        public GeozoneCollection GeozoneCollection { get; set; }
    }

    public sealed class GeozoneCollection : Model
    {
        /// <summary>
        /// These three values are written as attributes on the Geozones element, while every other
        /// member below becomes a child element.
        /// </summary>
        [XmlAttribute]
        public int StartId { get; set; }

        [XmlAttribute]
        public int Offset { get; set; }

        [XmlAttribute]
        public int Count { get; set; }

        [XmlElement(ElementName = "Priority")]
        public UiControl Priority { get; set; }

        [XmlElement(ElementName = "GenerateEvent")]
        public UiControl GenerateEvent { get; set; }

        [XmlElement(ElementName = "EventualRecords")]
        public UiControl EventualRecords { get; set; }

        [XmlElement(ElementName = "FrameBorder")]
        public UiControl FrameBorder { get; set; }

        [XmlElement(ElementName = "ShapeType")]
        public UiControl ShapeType { get; set; }

        [XmlElement(ElementName = "Radius")]
        public UiControl Radius { get; set; }

        [XmlElement(ElementName = "LatitudeY1")]
        public UiControl LatitudeY1 { get; set; }

        [XmlElement(ElementName = "LongitudeX1")]
        public UiControl LongitudeX1 { get; set; }

        [XmlElement(ElementName = "LatitudeY2")]
        public UiControl LatitudeY2 { get; set; }

        [XmlElement(ElementName = "LongitudeX2")]
        public UiControl LongitudeX2 { get; set; }

        [XmlElement(ElementName = "Overspeeding")]
        public UiControl Overspeeding { get; set; }

        [XmlElement(ElementName = "MaxSpeed")]
        public UiControl MaxSpeed { get; set; }

        [XmlElement(ElementName = "SendSmsTo")]
        public UiControl SendSmsTo { get; set; }

        [XmlElement(ElementName = "SmsText")]
        public UiControl SmsText { get; set; }

        [XmlElement(ElementName = "Polygon")]
        public PolygonConfiguration Polygon { get; set; }

        [XmlElement(ElementName = "Delay")]
        public DelayConfiguration Delay { get; set; }
    }

    /// <summary>
    /// Adds nothing to UiControl. OutputControl therefore serializes exactly like any UiControl
    /// element but has its own declared type.
    /// </summary>
    public sealed class GeozoneItem : UiControl
    {
    }
}
