/*
 * A study report entity with a Guid Id and a list of versions that starts empty.
 */
using System;
using System.Collections.Generic;

namespace Melteria.Pacs.Reporting;

public class StudyReport
{
    public Guid Id { get; set; }
    public List<ReportVersion> Versions { get; set; } = [];
}

public class ReportVersion { }
