/*
 * Report element serialized exactly as ReportElement, distinguished in the XML only by its element
 * name HorizontalMenu.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class HorizontalMenu : ReportElement
    {
        /// <summary>
        /// HorizontalMenu component.
        /// </summary>
        public HorizontalMenu() { }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
