using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Image : ReportElement
    {
        /// <summary>
        /// Image component. Contains references to image files which will appear in the final report.
        /// </summary>
        public Image() : base() { }

        /// <summary>
        /// Writes only base output; the image is referenced through the uri attribute and not
        /// opened here.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
