/*
 * Tests AdvAnalysisReport end to end: lookup by id, the XML it writes, table rendering from CSV,
 * HTML through the shipped stylesheet, and zip packaging. Each test instance gets its own temp
 * folder and remembers the starting working directory. Dispose puts that directory back before
 * deleting the folder. Helpers parse the report's XML stream into elements and write input files
 * under the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AdvancedAnalysisReportLib;
using Ionic.Zip;
using Xunit;

// WriteHtml and PackageReport change the working directory while they run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdvancedAnalysisReportLib.Tests
{
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// A Guid-named folder, and xUnit makes a new instance per test, so tests never share input
        /// or output files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Captured before any test body runs, so it is the directory to restore and to compare
        /// against.
        /// </summary>
        private readonly string _cwd = Directory.GetCurrentDirectory();

        public ReportTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Restored before deleting, so a test that moved into the temp folder leaves later
            // tests in the original directory.
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_dir, true);
        }

        private static XElement Xml(AdvAnalysisReport report)
        {
            // The stream is disposed once XDocument.Load has read it.
            using (Stream s = report.ToXml())
                return XDocument.Load(s).Root;
        }

        private static XElement TableXml(string path)
        {
            var report = new AdvAnalysisReport();
            report.AddContent(new Table { Uri = path, Visible = true });
            // The table is the only element, found under the root's Content element.
            return Xml(report).Element("Content").Element("Table");
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(_dir, name);
            // Names may hold a subfolder such as "results/t.csv", so that folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void GetContentByIdSearchesChildrenThenSubtrees()
        {
            var report = new AdvAnalysisReport();
            var panel = new Panel { Id = "panel" };
            var item = new MenuItem { Id = "item" };
            var deep = new Heading { Id = "deep" };
            item.AddContent(deep);
            panel.AddContent(item);
            report.AddContent(new Heading { Id = "top" });
            report.AddContent(panel);

            // "top" is a direct child, "deep" sits two levels down and must be the same instance,
            // and an unknown id gives null.
            Assert.Equal("top", report.GetContentById("top").Id);
            Assert.Same(deep, report.GetContentById("deep"));
            Assert.Null(report.GetContentById("none"));
        }

        [Fact]
        public void ToXmlWritesVisibleTreeWithItsRules()
        {
            var report = new AdvAnalysisReport();
            // "a.b c" is expected as "a__b_c", and the title as "x y" with no control characters
            // left.
            report.AddContent(new Heading { Id = "a.b c", Title = "x\a\by\f", Visible = true });
            // Each line break becomes a br element, and one br is also expected after the last
            // line.
            report.AddContent(new Paragraph { Title = "one\ntwo", Visible = true });
            // A hidden element hides its whole subtree: the visible heading inside is not written
            // either.
            var hidden = new Panel { Id = "hidden", Visible = false };
            hidden.AddContent(new Heading { Id = "under-hidden", Visible = true });
            report.AddContent(hidden);
            var panel = new Panel { Id = "panel", Visible = true };
            // The hidden item is dropped, the first written item gets Active="True", and the item
            // with Visible unset is still written, without Active.
            panel.AddContent(new MenuItem { Id = "skipped", Visible = false });
            panel.AddContent(new MenuItem { Id = "first", Visible = true });
            panel.AddContent(new MenuItem { Id = "second" });
            report.AddContent(panel);
            // A path under the working directory is expected as "./img/a.png", relative with
            // forward slashes; backslashes are swapped so this holds on Windows.
            string cwd = Directory.GetCurrentDirectory().Replace('\\', '/');
            report.AddContent(new Image { Uri = cwd + "/img/a.png", Visible = true });

            XElement content = Xml(report).Element("Content");

            XElement heading = content.Element("Heading");
            Assert.Equal("a__b_c", (string)heading.Attribute("Id"));
            Assert.Equal("x y", (string)heading.Attribute("Title"));
            Assert.Equal(new[] { "one", "br", "two", "br" },
                content.Element("Paragraph").Nodes().Select(n => n is XText t ? t.Value : ((XElement)n).Name.LocalName));
            Assert.DoesNotContain(content.Descendants(), e => (string)e.Attribute("Id") == "hidden" || (string)e.Attribute("Id") == "under-hidden");
            var items = content.Element("Panel").Element("Content").Elements("MenuItem").ToList();
            Assert.Equal(new[] { "first", "second" }, items.Select(i => (string)i.Attribute("Id")));
            Assert.Equal("True", (string)items[0].Attribute("Active"));
            Assert.Null(items[1].Attribute("Active"));
            Assert.Equal("./img/a.png", (string)content.Element("Image").Attribute("uri"));
        }

        [Fact]
        public void TableWritesHeaderAndAtMostTwentyRows()
        {
            // Two special rows plus 25 generated rows make 27 data rows, of which only the first
            // 20 are written after the header.
            string rows = string.Concat(Enumerable.Range(1, 25).Select(i => $"r{i},{i}\n"));
            XElement table = TableXml(WriteFile("t.csv", "name,value\n,NA\n\"a,b\",x\n" + rows));

            Assert.Equal(new[] { "name", "value" }, table.Element("thead").Descendants("td").Select(td => td.Value));
            var body = table.Element("tbody").Elements("tr").ToList();
            Assert.Equal(20, body.Count);
            // An empty field stays an empty cell, and NA still gets the numeric_cell class.
            Assert.Equal(new[] { "", "NA" }, body[0].Elements("td").Select(td => td.Value));
            // The quoted field stays one cell, "a,b", without its quotes.
            Assert.Equal(new[] { "a,b", "x" }, body[1].Elements("td").Select(td => td.Value));
            // The third row is "r1,1": the text cell has no class and the number gets
            // numeric_cell.
            Assert.Equal(new[] { null, "numeric_cell" }, body[2].Elements("td").Select(td => (string)td.Attribute("class")));
            Assert.Equal("numeric_cell", (string)body[0].Elements("td").Last().Attribute("class"));
        }

        [Fact]
        public void TableWithMissingFileWritesOnlyAMessage()
        {
            // A missing CSV produces a paragraph starting with the not-found message and no table
            // header.
            XElement table = TableXml(Path.Combine(_dir, "missing.csv"));

            Assert.StartsWith("Table source file not found", table.Element("p").Value);
            Assert.Null(table.Element("thead"));
        }

        [Fact]
        public void WriteHtmlShowsEveryElementThroughTheShippedStylesheet()
        {
            string csv = WriteFile("results/t.csv", "h1,h2\nv1,2\n");
            string text = WriteFile("results/notes.txt", "notes");
            var report = new AdvAnalysisReport();
            report.AddContent(new Heading { Title = "The heading", Visible = true });
            report.AddContent(new Paragraph { Title = "line one\nline two", Visible = true });
            report.AddContent(new Legend { Title = "The legend", Visible = true });
            var table = new MenuItem { Id = "tables", Title = "Tables", Visible = true };
            table.AddContent(new Table { Uri = csv, Visible = true });
            var files = new MenuItem { Id = "files", Title = "Files", Visible = true };
            files.AddContent(new Image { Uri = Path.Combine(_dir, "resources/p.png"), Title = "plot", Visible = true });
            files.AddContent(new Annotation { Uri = text, Visible = true });
            files.AddContent(new FileDownloadLink { Uri = csv, Title = "Get it", Visible = true });
            var menu = new VerticalMenu { Visible = true };
            menu.AddContent(table);
            menu.AddContent(files);
            var panel = new Panel { Header = "Results", Visible = true };
            panel.AddContent(menu);
            report.AddContent(panel);
            // A relative page path resolves from the caller's working directory.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(_dir));
            // Relative as "<guid>/report.html", and the returned message is expected to echo it
            // exactly as given.
            string page = Path.Combine(Path.GetFileName(_dir), "report.html");

            string result = report.WriteHtml(Path.Combine(AppContext.BaseDirectory, "AdvAnalysisReport.xslt"), page);

            Assert.Equal($"Report written to: {page}", result);
            XElement html = XElement.Load(page, LoadOptions.PreserveWhitespace);
            string shown = html.Element("body").Value;
            foreach (string s in new[] { "The heading", "line one", "line two", "The legend", "Results", "h1", "v1", "Get it" })
                Assert.Contains(s, shown);
            // Links are expected relative to the page's folder with a "./" prefix: the image from
            // resources, the note in an iframe and the CSV as a download.
            Assert.Equal("./resources/p.png", (string)html.Descendants("img").Single().Attribute("src"));
            Assert.Equal("./results/notes.txt", (string)html.Descendants("iframe").Single().Attribute("src"));
            var download = html.Descendants("a").Single(a => a.Attribute("download") != null);
            Assert.Equal("./results/t.csv", (string)download.Attribute("href"));
            // In-page links are the menu targets, one per item in order, and each must match
            // exactly one element id.
            var targets = html.Descendants("a").Select(a => (string)a.Attribute("href")).Where(h => h.StartsWith("#")).ToList();
            Assert.Equal(new[] { "#tables", "#files" }, targets);
            Assert.All(targets, t => Assert.Single(html.Descendants(), e => "#" + (string)e.Attribute("id") == t));
            // No div, iframe or ul may be left with no child nodes at all.
            Assert.DoesNotContain(html.Descendants(), e => !e.Nodes().Any() && new[] { "div", "iframe", "ul" }.Contains(e.Name.LocalName));
        }

        [Fact]
        public void WriteHtmlWithMissingStylesheetReturnsTheError()
        {
            // A missing stylesheet yields a message naming the file, and the working directory is
            // back afterwards.
            string result = new AdvAnalysisReport().WriteHtml(Path.Combine(_dir, "none.xslt"), Path.Combine(_dir, "report.html"));

            Assert.Contains("none.xslt", result);
            Assert.Equal(_cwd, Directory.GetCurrentDirectory());
        }

        [Fact]
        public void PackageReportZipsPageResourcesAndResults()
        {
            string page = WriteFile("report.html", "<html/>");
            WriteFile("results/t.csv", "a\n");
            Directory.CreateDirectory(Path.Combine(_dir, "resources"));

            // The zip is expected as report.zip beside the page.
            string result = new AdvAnalysisReport().PackageReport(page);

            Assert.StartsWith("Report zip package written to", result);
            // Entries sit under "AdvAnalysisReport/", with folders as entries ending in "/". Names
            // are sorted ordinally, so the comparison does not depend on entry order.
            using (var zip = ZipFile.Read(Path.Combine(_dir, "report.zip")))
                Assert.Equal(new[] { "AdvAnalysisReport/report.html", "AdvAnalysisReport/resources/", "AdvAnalysisReport/results/", "AdvAnalysisReport/results/t.csv" },
                    zip.EntryFileNames.OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void PackageReportWithoutResultsReturnsTheError()
        {
            string page = WriteFile("report.html", "<html/>");
            Directory.CreateDirectory(Path.Combine(_dir, "resources"));

            // With no results folder the call returns a message naming it, and the working
            // directory is still restored.
            string result = new AdvAnalysisReport().PackageReport(page);

            Assert.Contains("results", result);
            Assert.Equal(_cwd, Directory.GetCurrentDirectory());
        }
    }
}
