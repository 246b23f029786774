/*
 * Report element serialized exactly as ReportElement, distinguished in the XML only by its element
 * name MenuItem.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class MenuItem : ReportElement
    {
        /// <summary>
        /// MenuItem component.
        /// </summary>
        public MenuItem() { }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
