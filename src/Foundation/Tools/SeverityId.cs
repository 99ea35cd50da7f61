/*
 * Severities numbered 0 to 5; NotSet is 0, so it is the default value.
 */
namespace Alsanor.Foundation.Tools {
    public enum SeverityId {
        NotSet = 0,

        Debug = 1,

        Info = 2,

        Warning = 3,

        Error = 4,

        Silent = 5
    }
}
