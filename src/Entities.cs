/*
 * Plain entity classes for the Pacs model: most carry only a Guid Id or no members at all, while
 * Study, Branch and LocalUser also hold child collections.
 */
using System;
using System.Collections.Generic;

namespace Melteria.Pacs;

public class Study
{
    public Guid Id { get; set; }
    /// <summary>
    /// Each collection starts as an empty list, so a new Study can be given files directly, as the
    /// test does with two, without a null check.
    /// </summary>
    public List<StudyFile> Files { get; set; } = [];
    public List<StudyDiagnosis> Diagnoses { get; set; } = [];
    public StudyReadOnlyMetaData? ReadOnlyMetaData { get; set; }
    public SuspendedData? SuspendedData { get; set; }
    public List<StudyLog> Logs { get; set; } = [];
}

public class Branch { public Guid Id { get; set; } public List<BranchLog> Logs { get; set; } = []; }
public class LocalUser { public Guid Id { get; set; } public List<LocalUserLog> Logs { get; set; } = []; }
/// <summary>
/// Has no Id; ConfigurePacs makes Status the key and turns off value generation for it, so every
/// row's Status must be set by the caller.
/// </summary>
public class StudyStatusEnum { public int Status { get; set; } }

public class Diagnosis { public Guid Id { get; set; } }
public class AutoAssignPerformingPhysician { public Guid Id { get; set; } }
public class Files { public Guid Id { get; set; } }
public class StudySubscription { public Guid Id { get; set; } }
public class StudyArrivalSubscription { public Guid Id { get; set; } }
public class StudyConsult { public Guid Id { get; set; } }
public class StudyRetrievalRequest { public Guid Id { get; set; } }

public class StudyFile { }
public class StudyDiagnosis { }
public class StudyReadOnlyMetaData { }
public class SuspendedData { }
public class StudyLog { }
public class LocalUserLog { }
public class BranchLog { }
