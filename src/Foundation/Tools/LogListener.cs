/*
 * Callback signature that takes a log message and its SeverityId and returns nothing.
 */
namespace Alsanor.Foundation.Tools {

    public delegate void LogHandler(string message, SeverityId severity);
}
