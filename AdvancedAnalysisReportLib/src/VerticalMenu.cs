/*
 * Report element serialized exactly as ReportElement, distinguished in the XML only by its element
 * name VerticalMenu.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class VerticalMenu : ReportElement
    {
        /// <summary>
        /// VerticalMenu component.
        /// </summary>
        public VerticalMenu() { }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
