/*
 * Lists the directions a transfer can take, as named in XML.
 */
using System;

using System.Xml.Serialization;

namespace Configuration.Generator.Conventions
{
    [Serializable]
    public enum TransferType
    {
        /// <summary>
        /// None has no XmlEnum attribute, so XmlSerializer uses the member name "None".
        /// </summary>
        None,
        [XmlEnum(Name = "Upload")]
        Upload,
        [XmlEnum(Name = "Download")]
        Download,
        [XmlEnum(Name = "UploadDownload")]
        UploadDownload
    }
}
