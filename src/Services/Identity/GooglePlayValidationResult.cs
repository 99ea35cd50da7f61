/*
 * An internal three-way outcome; Error is 0 and so the default.
 */
namespace Alsanor.Services.Identity
{
    enum GooglePlayValidationResult
    {
        Error,
        Invalid,
        Valid
    }
}
