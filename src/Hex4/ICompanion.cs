/*
 * Holds companion state: the item entity, a CompanionState and a string state, charge values, the
 * current color, localization keys, cancel flag, move counts, skill id and input type. It offers
 * Charge, ShouldCharge and Reset, while chargeLevel and totalCharge are read-only.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	public interface ICompanion
	{
        Entitas.Entity item {get; set;}
        CompanionState state{ get; set; }
		float currentCharge{ get; set; }
		float chargeLevel{ get; }
		ColorId currentColor{ get; set;}
		int requiredCharge { get; set;}
		string currentState { get; set;}
        float totalCharge{ get; }

		string descriptionLocalizationKey{get;set;}
		LocalizationService.LocalizationKey runningLocalizationKey{ get; set; }
		bool isCancelable { get; set;}
		int movesAmount { get; set;}
		int remainingMoves { get; set;}
        int skillID{ get; set;}
        CompanionInputType inputType { get; set; }
		void Charge (float amount);
		bool ShouldCharge();
		void Reset();
	}
}
