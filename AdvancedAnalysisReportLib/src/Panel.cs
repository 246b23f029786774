using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Panel : ReportElement
    {
        /// <summary>
        /// Panel component. This is used to organize sections of the report or its contents into static or navigatable panels.
        /// </summary>
        public Panel() { }

        /// <summary>
        /// Base output only. The base class marks the first visible child of a Panel active when
        /// none is.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
