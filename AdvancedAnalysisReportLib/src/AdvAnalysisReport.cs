/*
 * Builds a report as a tree of report elements and renders it to HTML. The tree is serialized to
 * XML in memory and run through an XSLT stylesheet, and the result can be zipped with its
 * resources. Top-level elements sit in Content; each element holds its own children, which allows
 * lookup by Id across the whole tree. WriteHtml and PackageReport change the process working
 * directory to the output folder while they run and restore it afterwards, because file names and
 * element URIs are resolved against that directory.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace AdvancedAnalysisReportLib
{
    public class AdvAnalysisReport : IXmlSerializable
    {
        public List<IReportElement> Content { get; private set; }

        public AdvAnalysisReport()
        {
            this.Content = new List<IReportElement>();
        }

        public void AddContent(IReportElement reportElement)
        {
            Content.Add(reportElement);
        }

        /// <summary>
        /// Checks direct children first, then searches each child's subtree in order. Returns the
        /// first match, or null when no element has the Id.
        /// </summary>
        public IReportElement GetContentById(string id)
        {
            IReportElement el = null;

            el = Content.FirstOrDefault(c => c.Id == id);
            if(el == null)
                foreach(IReportElement item in Content)
                {
                    el = item.GetContentById(id);
                    if (el != null)
                        break;
                }

            return el;
        }

        public Stream ToXml()
        {
            MemoryStream xmlStream = new MemoryStream();
            // The serializer for this IXmlSerializable type writes a root element named after the
            // class, then calls WriteXml below to fill it.
            XmlSerializer xmlSer = new XmlSerializer(this.GetType());
            xmlSer.Serialize(xmlStream, this);
            // Rewinds the stream so a reader starts at the root element instead of at the end of
            // the written data.
            xmlStream.Seek(0, SeekOrigin.Begin);
            return xmlStream;
        }

        public string WriteHtml(string xsltPath,string outputPath)
        {
            // Saved so the finally block can restore the working directory whether the transform
            // succeeds or fails.
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                XslCompiledTransform xslTransform = new XslCompiledTransform();
                // The stylesheet is loaded before the directory change, so a relative xsltPath
                // resolves against the caller's working directory.
                xslTransform.Load(xsltPath);
                // Element URIs are made relative to the current directory during serialization, so
                // the output folder must be current before ToXml runs.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(outputPath));
                using (XmlReader xmlReader = XmlReader.Create(ToXml()))
                {
                    var writerSettings = new XmlWriterSettings();
                    writerSettings.OmitXmlDeclaration = true;
                    writerSettings.Indent = true;
                    writerSettings.Encoding = Encoding.UTF8;
                    // Only the file name is used because the output folder is now the working
                    // directory.
                    using (XmlWriter xmlWriter = XmlWriter.Create(Path.GetFileName(outputPath), writerSettings))
                    {
                        xslTransform.Transform(xmlReader, xmlWriter);
                        xmlWriter.Flush();
                    }
                }
                return $"Report written to: {outputPath}";
            }
            catch(Exception ex)
            {
                // Failures are returned as text instead of thrown, so callers must inspect the
                // returned string.
                return ex.ToString();
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
        }

        public string PackageReport(string outputPath)
        {
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(outputPath));
                using (var zip = new ZipFile(System.Text.Encoding.UTF8))
                {
                    // Inside the zip, the HTML file goes under AdvAnalysisReport, alongside the
                    // resources and results folders taken from the output directory. The zip is
                    // named after the output file, e.g. report.html gives report.zip.
                    zip.AddFile(Path.GetFileName(outputPath), "AdvAnalysisReport");
                    zip.AddDirectory("resources", "AdvAnalysisReport/resources");
                    zip.AddDirectory("results", "AdvAnalysisReport/results");
                    zip.Save($"{Path.GetFileNameWithoutExtension(outputPath)}.zip");
                }
                return $"Report zip package written to: {outputPath}";
            }
            catch(Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

        }

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotImplementedException("ReadXml Not Implemented");
        }

        public void WriteXml(XmlWriter writer)
        {
            // Hidden top-level elements, including their whole subtrees, are left out. Content is
            // written even when it is empty.
            writer.WriteStartElement("Content");
            XmlSerializer ser;
            foreach (IReportElement c in Content.Where(c => c.Visible))
            {
                // A serializer is made per runtime type so each element is written under its own
                // class name, e.g. Table or Panel, which the stylesheet can match.
                ser = new XmlSerializer(c.GetType());
                ser.Serialize(writer, c);
            }
            writer.WriteEndElement();
        }
        #endregion
    }
}
