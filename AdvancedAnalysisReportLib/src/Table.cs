using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public class Table : ReportElement
    {
        const int MAX_ROWS = 20;
        private Regex _csvSplit = new Regex("(?:^|,)(\"(?:[^\"]+|\"\")*\"|[^,]*)", RegexOptions.Compiled);

        /// <summary>
        /// Table of results read from a file, delimited by a character defined in the XSLT.
        /// </summary>
        public Table() : base() { }

        /// <summary>
        /// Emits base attributes first, then a thead from the first line and a tbody with at most
        /// MAX_ROWS following lines.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            int rowCount = 0;//keep track of row count so we don't print too many rows.
            // Uri is used as a file path, relative to the working directory. If it is missing,
            // only a p message is written, with no Id or other attributes.
            if (!File.Exists(Uri))
            {
                writer.WriteElementString("p", $"Table source file not found: {Uri}");
                return;
            }
            using (StreamReader sr = File.OpenText(Uri))
            {
                base.WriteXml(writer);
                writer.WriteStartElement("thead");
                    writer.WriteStartElement("tr");
                    if(!sr.EndOfStream)
                        WriteTableRowCells(sr.ReadLine(), writer);//column header line
                    writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("tbody");
                
                // The header line is not counted; lines after the twentieth data row are dropped
                // without notice.
                for(; !sr.EndOfStream && rowCount < MAX_ROWS; rowCount++)//abbreviated since only the first 20 rows are useful.
                {
                    writer.WriteStartElement("tr");
                    WriteTableRowCells(sr.ReadLine(), writer);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        private void WriteTableRowCells(string input, XmlWriter writer)
        {
            //if first entry (zero col index) is blank string then write escaped double-quote "" to preserve row name column in GroovyServlet.
            if (input.StartsWith(",", StringComparison.Ordinal)) input = "\"\"" + input;
            foreach (Match m in _csvSplit.Matches(input))
            {
                // Each match carries its leading comma. Only the outer quotes are then trimmed, so
                // ,"a,b" gives a,b.
                string trimDelimiter = m.Value.TrimStart(',');
                string output = trimDelimiter.Trim('"');
                writer.WriteStartElement("td");
                // Numbers and the NA spellings get the numeric_cell class.
                if (double.TryParse(output, out double num) || output=="NA" || output=="na" || output=="N/A" || output=="n/a")//color NA and na entries.
                    writer.WriteAttributeString("class", "numeric_cell");
                writer.WriteValue(output);
                writer.WriteEndElement();
            }
        }
    }
}
