/*
 * Three entity classes in the shared namespace, each holding only a Guid Id.
 */
using System;

namespace Melteria.Shared.EntityFrameworkCore;

public class PacsBackupChangeQueueEntry { public Guid Id { get; set; } }
public class PacsBackupRowChangeQueueEntry { public Guid Id { get; set; } }
public class PacsReplicationState { public Guid Id { get; set; } }
