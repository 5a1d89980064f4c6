/*
 * Severity codes: Success at 0 rising to Fatal at 5, then SkipTrace at 6.
 */
namespace RenreTor
{
    public enum ErrorLevel
    {
        Success = 0,
        Info = 1,
        Warning = 2,
        Error = 3,
        Critical = 4,        
        Fatal = 5,
        SkipTrace = 6        
    };
}
