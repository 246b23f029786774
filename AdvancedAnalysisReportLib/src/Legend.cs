/*
 * Report element serialized exactly as ReportElement, distinguished in the XML only by its element
 * name Legend.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Legend : ReportElement
    {
        /// <summary>
        /// Legend component.
        /// </summary>
        public Legend() { }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
