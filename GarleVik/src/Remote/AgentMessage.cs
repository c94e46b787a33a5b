/*
 * Plain counterparts of the generated agent message enums, with the same names and order, so their
 * implicit values also match.
 */
namespace GarleVik.Remote;

public enum AgentMessageCategory
{
    SNOOZE,
    TIME_UN_SYNC,
    RESTART,
    DB_CORRUPTED
}

public enum AgentMessageLevel
{
    INFO,
    WARN,
    ERROR
}
