using System;

namespace Melteria.Pacs.Domain.Filters;

/// <summary>
/// Holds only a Guid Id.
/// </summary>
public class UserFilter { public Guid Id { get; set; } }
