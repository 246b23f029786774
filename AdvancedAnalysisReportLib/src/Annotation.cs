using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Annotation : ReportElement
    {
        /// <summary>
        /// Annotation component. Contains references to text files which will have their contents imported and displayed in the final report.
        /// </summary>
        public Annotation() { }

        /// <summary>
        /// Writes only base attributes and children. The text file is referenced through the uri
        /// attribute and is not read here.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
