/*
 * Writes its Title as text with a br element after every line, and writes no Id, attributes or
 * children.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Paragraph : ReportElement
    {
        /// <summary>
        /// Paragraph component for html text formatting.
        /// </summary>
        public Paragraph() { }

        public override void WriteXml(XmlWriter writer)
        {
            // Splitting on '\n' leaves any '\r' on its line. For example, "a\nb" gives
            // a<br/>b<br/>, and an empty Title gives a single br.
            string[] lines = Title.Split('\n');
            foreach (string s in lines)
            {
                writer.WriteString(s);
                writer.WriteElementString("br", null);
            }
        }
    }
}
