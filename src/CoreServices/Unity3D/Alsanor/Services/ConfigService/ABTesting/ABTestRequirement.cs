namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting {
    /// <summary>
    /// One condition that an A/B test puts on a player, handed to an ABTestRequirementValidator.
    /// The code names no member of it.
    /// </summary>
    public class ABTestRequirement {
    }
}
