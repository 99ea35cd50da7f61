/*
 * Initializers that make an existing Entitas entity into a board element at a cell index, such as
 * an empty slot, field, cover, gem, skill, bomb or special piece. Each takes the entity as a
 * parameter and returns nothing. InitField, InitCover and InitTutorial pick the kind from a string
 * type name. The other initializers each name one kind. Several take an initFromLevelData flag and
 * an optional hitpoints count that defaults to 1.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IItemFactory
	{
		/// <summary>
		/// Takes a LayerId, so the caller chooses which layer gets the empty placeholder.
		/// InitNoneItem has the same shape.
		/// </summary>
		void InitEmptyItem(Entity item, int index, LayerId layerId);

		/// <summary>
		/// Takes the field kind as a string type name rather than a typed id. The flag marks
		/// whether the call starts from level data.
		/// </summary>
		void InitField(Entity item, string type, int index, bool initFromLevelData);

		void InitCover(Entity item, string type, int index, bool initFromLevelData);

		// Field Types

		void InitBackgroundField(Entity item, int index, bool initFromLevelData, int hitpoints = 1);

		/// <summary>
		/// If hitpoints is left out it is 1, as in every other initializer with that parameter.
		/// </summary>
		void InitCreatorFields(Entity item, int index, bool initFromLevelData, int hitpoints = 1);

		void InitEmptyField(Entity item, int index);

		void InitExitField(Entity item, int index);

		void InitNormalField(Entity item, int index);

		// Item Types

		void InitNormalGem(Entity item, int index, ColorId colorId);

		void InitWindowGem(Entity item, int index);

		void InitBlockingGem(Entity item, int index);

		void InitGlue(Entity item, int index);

		void InitSpawningField(Entity item, int index);

		void InitDirtGem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);

		/// <summary>
		/// The dropping kind is chosen by the caller through an ItemTypeId.
		/// </summary>
		void InitDroppingItem(Entity item, int index, ItemTypeId typeId);

		void InitLayeredItem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);

		void InitIcanItem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);

		void InitViralFactoryItem(Entity item, int index);

		void InitViralItem(Entity item, int index);

		/// <summary>
		/// options is an extra string that defaults to empty. No other initializer here has this
		/// parameter.
		/// </summary>
		void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "");

		void InitBomb(Entity item, int index);

		void InitSkillBombOne(Entity item, int index);

		void InitSkillBomb(Entity item, int index);

		void InitSkillCrossLine(Entity item, int index);

		void InitSkillDoubleBomb(Entity item, int index);

		void InitBullet(Entity item, int index);

		void InitRainbow(Entity item, int index);

		void InitBulletBomb(Entity item, int index);

		void InitBulletStar(Entity item, int index);

		void InitDoubleBomb(Entity item, int index);

		void InitDoubleRainbow(Entity item, int index);

		void InitRainBomb(Entity item, int index);

		void InitRainBullet(Entity item, int index);

		void InitColumnBursterEffect(Entity item, int index);

		void InitTutorialCover(Entity item, int index);

		void InitNoneItem(Entity item, int index, LayerId layerId);

		/// <summary>
		/// Like InitField, this picks by string type, but it has no level-data flag.
		/// </summary>
		void InitTutorial(Entity item, string type, int index);

		void InitCompanionColorCollect(Entity item, int index);

		void InitClimber(Entity item, int index, ColorId colorId);

		void InitSpawnClimberCover(Entity item, int index);

		/// <summary>
		/// This is the only initializer here without a cell index.
		/// </summary>
		void InitBoostItem(Entity item);

		void InitBoss(Entity item, int index);

		void InitBossPart(Entity item, int index);

		/// <summary>
		/// If colorCount is left out it is 6.
		/// </summary>
		void InitWheel(Entity item, int index, bool initFromLevelData, int colorCount = 6);

		void InitBlackHole(Entity item, int index);

		void InitSmallBlackHole(Entity item, int index);

		void InitSnake(Entity item, int index);

		void InitCannon(Entity item, int index, bool rotating);

		void InitStone(Entity item, int index);

		/// <summary>
		/// direction is a plain int, and this signature sets no range for it.
		/// </summary>
		void InitCannonGem(Entity item, int index, ColorId colorId, int direction);

		void InitQuestionGem(Entity item, int index, ColorId colorId);

	}
}
