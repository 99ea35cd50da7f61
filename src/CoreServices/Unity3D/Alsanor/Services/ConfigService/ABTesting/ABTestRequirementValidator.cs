/*
 * Delegate type that checks one ABTestRequirement and returns whether it passes.
 */
namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting {
    public delegate bool ABTestRequirementValidator(ABTestRequirement r);
}
