/*
 * Writes a small CSV and a text note into a results folder under the given output folder, then
 * builds a report tree. The tree is a heading, a paragraph and a legend, plus a panel holding a
 * horizontal menu with two items. The program looks one element up by id and prints the report's
 * XML. It then renders an HTML page through the stylesheet beside the program and zips that page.
 * ReportCounter exposes the report's top-level element count through ClrFacade.ITestObject.
 */
using System;
using System.IO;
using AdvancedAnalysisReportLib;
using ClrFacade;

namespace Example
{
    /// <summary>
    /// A caller of both libraries: builds a small report over files of its own, writes it as XML,
    /// as an HTML page and as a zip.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly one argument is accepted; any other count prints usage and exits with 2,
            // while a full run returns 0.
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <output folder>");
                return 2;
            }
            // Resolved to a full path, so every later path stays valid while WriteHtml and
            // PackageReport change the working directory.
            string outDir = Path.GetFullPath(args[0]);
            string results = Path.Combine(outDir, "results");
            // PackageReport returns an error when no results folder sits beside the page, as the
            // tests check.
            Directory.CreateDirectory(results);
            Directory.CreateDirectory(Path.Combine(outDir, "resources"));
            string csv = Path.Combine(results, "scores.csv");
            // The rows cover an NA value, a quoted field holding a comma and an empty first field.
            File.WriteAllText(csv, "sample,score,flag\na,1.5,NA\nb,2,\"x,y\"\n,3,z\n");
            string notes = Path.Combine(results, "notes.txt");
            File.WriteAllText(notes, "Scores were read from scores.csv.\n");

            var report = new AdvAnalysisReport();
            report.AddContent(new Heading { Title = "Example analysis", Visible = true });
            report.AddContent(new Paragraph { Title = "First line of the summary.\nSecond line.", Visible = true });
            report.AddContent(new Legend { Title = "NA marks a missing value.", Visible = true });

            // Ids are rewritten in the XML, '.' to "__" and space to "_", so this becomes
            // "table_item" and the next one "notes__item".
            var tableItem = new MenuItem { Id = "table item", Title = "Table", Visible = true };
            tableItem.AddContent(new Table { Id = "scores", Uri = csv, Title = "Scores", Visible = true });
            var notesItem = new MenuItem { Id = "notes.item", Title = "Notes", Visible = true };
            notesItem.AddContent(new Annotation { Uri = notes, Title = "Notes", Visible = true });
            notesItem.AddContent(new FileDownloadLink { Uri = csv, Title = "Download scores.csv", Visible = true });
            var menu = new HorizontalMenu { Visible = true };
            menu.AddContent(tableItem);
            menu.AddContent(notesItem);
            var panel = new Panel { Header = "Results", Visible = true };
            panel.AddContent(menu);
            report.AddContent(panel);

            // GetContentById searches nested content, so the Table three levels down is found; an
            // unknown id would give null and throw here.
            Console.WriteLine($"Found by id: {report.GetContentById("scores").Uri}");
            using (var reader = new StreamReader(report.ToXml()))
                Console.WriteLine(reader.ReadToEnd());

            string xslt = Path.Combine(AppContext.BaseDirectory, "AdvAnalysisReport.xslt");
            string page = Path.Combine(outDir, "report.html");
            // Both calls return a message string, including on failure, rather than throwing.
            Console.WriteLine(report.WriteHtml(xslt, page));
            Console.WriteLine(report.PackageReport(page));

            // Reports 4 here: the heading, paragraph, legend and panel.
            ITestObject counted = new ReportCounter(report);
            Console.WriteLine($"Top-level elements: {counted.GetCurrentCounter()}");
            return 0;
        }
    }

    /// <summary>
    /// Counts the top-level elements of a report, read through ClrFacade.ITestObject.
    /// </summary>
    public class ReportCounter : ITestObject
    {
        private readonly AdvAnalysisReport _report;

        public ReportCounter(AdvAnalysisReport report)
        {
            _report = report;
        }

        public int GetCurrentCounter()
        {
            // Only direct children count; the menu and its items inside the panel are not added.
            return _report.Content.Count;
        }
    }
}
