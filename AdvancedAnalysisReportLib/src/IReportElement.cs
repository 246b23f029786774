/*
 * Contract shared by every report element: identity and display attributes, plus a child list.
 * Elements can therefore nest and be found by Id recursively.
 */
using System;
using System.Collections.Generic;

namespace AdvancedAnalysisReportLib
{
    public interface IReportElement
    {
        string Id { get; set; }
        string Title { get; set; }
        string Uri { get; set; }
        string Header { get; set; }
        bool Visible { get; set; }
        bool Active { get; set; }
        List<IReportElement> Content { get; }
        void AddContent(IReportElement reportElement);
        IReportElement GetContentById(string id);
    }
}
