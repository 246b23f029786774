/*
 * Base class for report elements. It holds identity, display attributes and a list of child
 * elements. Title, Uri and Header are cleaned of control characters when set. When serialized,
 * each element writes its non-default values as attributes, followed by a Content element holding
 * its visible children, each under its own class name. Serialization also changes state: it can
 * mark the first visible child as active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdvancedAnalysisReportLib
{
    public abstract class ReportElement : IReportElement, IXmlSerializable
    {
        public string Id { get { return _Id; } set { _Id=value; } }
        /// <summary>
        /// Title, Uri and Header pass through Clean on every set; Id does not.
        /// </summary>
        public string Title { get { return _Title; } set { _Title=Clean(value); } }
        public string Uri { get { return _Uri; } set { _Uri=Clean(value); } }
        public string Header { get { return _Header; } set { _Header=Clean(value); } }
        public bool Visible { get { return _Visible; } set { _Visible=value; } }
        public bool Active { get { return _Active; } set { _Active=value; } }
        public List<IReportElement> Content { get; private set; }
        private string _Id;
        private string _Title;
        private string _Uri;
        private string _Header;
        private bool _Visible;
        private bool _Active;

        /// <summary>
        /// Title, Visible, Active and an empty list containing any derived objects that can contain Content.
        /// </summary>
        public ReportElement()
        {
            this.Title = string.Empty;
            this.Visible = true;
            this.Active = false;
            this.Content = new List<IReportElement>();
            // Each element starts with a fresh GUID string as its Id, so Ids are unique unless a
            // caller assigns them.
            Id = Guid.NewGuid().ToString();
        }

        #region IReportElement

        public void AddContent(IReportElement reportElement)
        {
            Content.Add(reportElement);
        }

        /// <summary>
        /// Same search order as the report: direct children first, then each child's subtree,
        /// returning null when nothing matches.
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


        #endregion IReportElement

        #region privates

        /// <summary>
        /// Runs of bell, backspace, form feed and vertical tab become one space, and leading or
        /// trailing runs are dropped. For example, "a\a\bb" becomes "a b" and "\aab" becomes "ab".
        /// </summary>
        private string Clean(string value)
        {
            //https://stackoverflow.com/questions/7323264/how-to-remove-all-the-occurrences-of-several-characters-from-a-string
            char[] charsToStrip = {'\a', '\b', '\f', '\v'};
            string newVal = value.Replace(charsToStrip," ");
            return newVal;
        }

        #endregion privates

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotImplementedException("ReadXml Not Implemented");
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            // Turns the Id into a form usable as an HTML identifier. For example, "fig 1.(a)"
            // becomes "fig_1___lprn_a_rprn_".
            string id = Regex.Replace(Id, @"\s+", "_");
            id = Regex.Replace(id, @"\.", "__");
            id = id.Replace("<", "_lt");
            id = id.Replace(">", "_gt_");
            id = id.Replace("&", "_amp_");
            id = id.Replace("#", "_pnd_");
            id = id.Replace("(", "_lprn_");
            id = id.Replace(")", "_rprn_");
            id = id.Replace("/", "_slsh_");
            id = id.Replace(":", "_cln_");

            // Attributes must be written before any child element, so all attributes come before
            // the Content block below.
            if (!string.IsNullOrEmpty(Id))
                writer.WriteAttributeString("Id", id);
            
            //KNIME/GroovyServlet generates an absolute path but relative path is needed.
            if (!string.IsNullOrEmpty(Uri))
            {
                // Backslashes become forward slashes before matching. With working directory
                // C:\out, "C:\out\img\a.png" becomes "./img/a.png".
                string cwd = Directory.GetCurrentDirectory().Replace('\\', '/');
                string relURI = Uri.Replace('\\', '/').Replace(cwd, ".");
                writer.WriteAttributeString("uri", relURI);
            }

            if (!string.IsNullOrEmpty(Title))
                writer.WriteAttributeString("Title", Title);

            if (!string.IsNullOrEmpty(Header))
                writer.WriteAttributeString("Header", Header);

            //if not visible set visible attribute to false, if visible don't bother specifying since true by default.
            if (!Visible)
                writer.WriteAttributeString("Visible", Visible.ToString());

            //if active set activate attribute to true, if false don't bother specifying since false by default.
            if (Active)
                writer.WriteAttributeString("Active", Active.ToString());

            // Only visible children are counted and written; hidden ones and their subtrees are
            // skipped.
            IList<IReportElement> content = Content.Where(c => c.Visible).ToList();
            // When no visible child is active, the first one is set active if this element is
            // active or is a Panel. The change persists on the child object. For example, a Panel
            // with three inactive children leaves the first child marked active.
            if (content.Count > 0)//avoid empty Content element.
            {
                //if active content is empty but some panels exist then set the first panel to be active
                if (content.Where(c => c.Active).Count() == 0)
                    content.First().Active = Active || this is Panel;

                writer.WriteStartElement("Content");
                // Count is the number of visible children written, not the size of Content.
                writer.WriteAttributeString("Count", content.Count.ToString());
                XmlSerializer ser;
                foreach (IReportElement c in content)
                {
                    // Each child is serialized by its runtime type, so the element name is its
                    // class name and its own WriteXml override runs.
                    ser = new XmlSerializer(c.GetType());
                    ser.Serialize(writer, c);
                }
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
