/*
 * Return codes: zero means StatusOk, and each failure takes a distinct negative value.
 */
namespace GarleVik.Status;

public enum ReturnCode
{
    StatusOk = 0,
    ProcessRunning = -1,
    Md5Mismatch = -2,
    InvalidArgs = -3,
    UpdateError = -4,
}
