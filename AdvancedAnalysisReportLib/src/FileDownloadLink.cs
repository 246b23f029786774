/*
 * Report element with no output of its own; it serializes as ReportElement does, under the element
 * name FileDownloadLink.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class FileDownloadLink : ReportElement
    {
        /// <summary>
        /// FileDownloadLink component.
        /// </summary>
        public FileDownloadLink() { }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
