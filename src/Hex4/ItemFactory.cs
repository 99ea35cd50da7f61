/*
 * Builds game-board entities by attaching behaviour components to an Entity handed in by the
 * caller, with one public Init method per kind of gem, field, cover or tutorial element. An Init
 * method stores the entity and its cell index in two private fields, usually dispatches the reset
 * signal, and then calls protected helpers. Those helpers read the stored fields to add item type
 * and destroy delay, board and screen position, hitpoints, score, sprite layer, serialization
 * codes, sounds, the view prefab and queued view events. InitCover, InitField and InitTutorial
 * turn a one-character level code into a call to one of these methods. Per-cell level data is read
 * through the layer map and level, using the cell's grid column and its row shifted by the board's
 * scroll offset. Every helper works on whichever entity was stored last, so one Init call must
 * finish before another begins.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.injector.api;
using Alsanor.Utils;
using Alsanor.Utils.Math;
using strange.extensions.injector.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Implements IItemFactory. The only per-item state is the pair of private fields below, and
	/// each building Init method overwrites it.
	/// </summary>
	public class ItemFactory : IItemFactory
	{
		/// <summary>
		/// Set by the injector. Converts a cell index into a grid column and row, converts grid
		/// coordinates into screen coordinates, and supplies the scroll offset that is added when
		/// level data is read.
		/// </summary>
		[Inject]
		public IBoard board{ get; set; }

		/// <summary>
		/// Supplies levelNum for the boss prefab lookup and GetFromLayer for reading per-cell
		/// strings such as 'hitpoints' and 'options'.
		/// </summary>
		[Inject]
		public ILevel level{ get; set; }

		/// <summary>
		/// Source of the score amounts, the ultra score factor, the bomb explosion options and the
		/// phase duration that every destroy delay starts from.
		/// </summary>
		[Inject]
		public ISettings settings{ get; set; }

		/// <summary>
		/// Turns a LayerId into the level layer object that level.GetFromLayer expects.
		/// </summary>
		[Inject]
		public ILayerMap layerMap{ get; set; }

		/// <summary>
		/// Dispatched by Reset with the current entity, before a method adds its own components.
		/// </summary>
		[Inject]
		public ResetItemSignal resetItem{ get; set; }

		/// <summary>
		/// Maps a ColorId to the code written under the 'colors' serialization key. For normal gems
		/// it also maps the ColorId to a sprite id.
		/// </summary>
		[Inject]
		public IColors colors{ get; set; }

		/// <summary>
		/// Queried by InitBoss with a zero-based level number. A non-null entry adds its bossName
		/// as a suffix to the boss prefab path.
		/// </summary>
		[Inject]
		public ICustomLevelDic customlevelDic{ get; set; }

		[Inject]
		public IRound round{get;set;}

		/// <summary>
		/// Entity and cell index currently being built. The protected helpers read these instead of
		/// taking parameters, so both must be assigned before Reset or any helper runs.
		/// </summary>
		private Entity _item {get;set;}
		private int _index {get;set;}

		/// <summary>
		/// Item-layer blocker with no hitpoints, score or view. It is marked Invisible and
		/// serialized as type '+'. InitGlue below differs only in attaching Glue where this one
		/// attaches Slippery.
		/// </summary>
		public void InitBlockingGem(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            // Reset reads _item, which is why the two assignments above come first.
            this.Reset();
			this.AddItemType(ItemTypeId.Blocking);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddSerialization("types", "+");

            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Slippery);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.UntargetableByCompanion);
        }

		/// <summary>
		/// Same type, position and '+' serialization as InitBlockingGem. Glue replaces Slippery,
		/// and the remaining components are identical.
		/// </summary>
		public void InitGlue(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.Blocking);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddSerialization("types", "+");

            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.Glue);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.ClimberLoseCondition);
            item.AddComponent(CId.UntargetableByCompanion);
        }

		/// <summary>
		/// Field-layer cell serialized as 'A', the same code that InitField routes here. It blocks,
		/// is slippery and is marked Spawning and Invisible, and no view prefab is requested for
		/// it.
		/// </summary>
		public void InitSpawningField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Spawning);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();
			this.AddSerialization("types", "A");

            item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.Spawning);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.UntargetableByCompanion);
		}

		/// <summary>
		/// Invisible item-layer entry with the Window component. It is serialized as '-' and has no
		/// hitpoints, score or view.
		/// </summary>
		public void InitWindowGem(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.Window);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddSerialization("types", "-");

            item.AddComponent(CId.Window);
            item.AddComponent(CId.Invisible);
            item.AddComponent(CId.UntargetableByCompanion);
        }

		/// <summary>
		/// Boss pivot cell. It is the only Init that gives ItemTypeId.Boss a score value and a
		/// prefab path chosen from per-level data.
		/// </summary>
		public void InitBoss(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Boss);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Boss);
			item.AddComponent(CId.BossPivot);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableBoss);
			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.UntargetableByCompanion);

			// Boss hits score settings.scoreBossHit with the default factor 1.0, so the amount is
			// stored unchanged.
			AddScoreValue(settings.scoreBossHit);
			AddSerialization("types", "$");

			// The level number is reduced by one before the lookup, so level 1 is looked up as
			// entry 0. If the entry has a bossName of 'x', the prefab becomes
			// 'Prefabs/Game/Items/BossPrefab_x'. If no entry exists, the base path is used as it
			// stands.
			var currentCustomLevelData = customlevelDic.GetItemByLevel(level.levelNum - 1);
			var defaultPrefabId = "Prefabs/Game/Items/BossPrefab";
			defaultPrefabId +=  currentCustomLevelData != null ? "_"+currentCustomLevelData.bossName : string.Empty;

			AddItemView(defaultPrefabId);
		}

		/// <summary>
		/// Shares ItemTypeId.Boss with InitBoss but has no Boss, BossPivot or score components. It
		/// is serialized as '%' rather than '$' and uses the fixed BossPartPrefab view.
		/// </summary>
		public void InitBossPart(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.Boss);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddSerialization("types", "%");

            item.AddComponent(CId.Blocking);
            item.AddComponent(CId.HittableBoss);
            item.AddComponent(CId.SwapBlocking);
            item.AddComponent(CId.HittableByNeighbor);
            item.AddComponent(CId.UntargetableByCompanion);

            AddItemView("Prefabs/Game/Items/BossPartPrefab");
        }

		/// <summary>
		/// Board cannon. Its rotation direction comes from level data, while the caller decides
		/// whether it rotates. It has no hitpoints and is serialized as 'C'.
		/// </summary>
		public void InitCannon(Entity item, int index, bool isRotating)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Cannon);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.CannonShooting);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.BlockShootingAndExplosions);
			item.AddComponent(CId.UntargetableByCompanion);

			// Two Reloadable components are attached under different ids. The one under
			// ReloadingBeforeHandleItem lists ToActivateOnceOnHit, and the one under
			// ReloadingAfterSwap lists ToRotate. The cannon starts with ToRotate but without
			// ToActivateOnceOnHit.
			var reloadable = item.AddComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
			reloadable.componentIdsToReload = new int[]{ CId.ToActivateOnceOnHit };

			var rotating = item.AddComponent<Rotating>(CId.Rotating);
			item.AddComponent(CId.ToRotate);
			var reloadable2 = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
			reloadable2.componentIdsToReload = new int[]{ CId.ToRotate };

			// The direction is parsed from this cell's 'options' string on the Items layer.
			// int.TryParse fails on null, empty or non-numeric text, so '3' gives direction 3
			// while '' or 'abc' falls back to 1.
			var optionsAsString = GetStringFromLevel(LayerId.Items, "options", _index);
			if (!int.TryParse (optionsAsString, out rotating.direction))
			{
				rotating.direction = 1;
			}
			// The same flag also picks the colour value of the UpdateColor event queued below.
			rotating.isRotating = isRotating;

            AddSerialization("types", "C");

			AddItemView("Prefabs/Game/Items/CannonPrefab");

			// Both events go into the one ItemEvents list. The Rotate event carries the direction
			// chosen above, so the view event and the Rotating component agree.
			var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var ev1 = new ItemEvents.Event(){ id = ItemEventId.Rotate};
			ev1.options["direction"] = rotating.direction;
			events.events.Add(ev1);

			var ev2 = new ItemEvents.Event(){ id = ItemEventId.UpdateColor};
			ev2.options["color"] = isRotating ? 1 : 0; // 0 = passive 1 = aktive
			events.events.Add(ev2);
		}

		/// <summary>
		/// Swappable gem that shoots like a cannon and dissolves after its single activation. Its
		/// colour and direction are supplied by the caller.
		/// </summary>
		public void InitCannonGem(Entity item, int index, ColorId colorId, int direction)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.CannonGem);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddHitpoints(1);
			this.AddScoreValue(settings.scoreItem);

			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.CannonShooting);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.Eatable);
            item.AddComponent(CId.UntargetableByCompanion);

			var rotating = item.AddComponent<Rotating>(CId.Rotating);
			// Any direction of 6 or more is replaced by SeededRandom.NextInt(6), so passing 6
			// yields a seeded random value. Values below 6, negative ones included, are kept as
			// given.
			rotating.direction = direction >= 6 ? SeededRandom.NextInt(6) : direction;
			rotating.isRotating = true;
            item.AddComponent(CId.ToRotate);
            
            // Only ToRotate is listed for reloading after a swap. ToActivateOnceOnHit is added
            // once above and is not reloaded here.
            var reloadable = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
            reloadable.componentIdsToReload = new int[]{ CId.ToRotate };

			// ItemColor is set before the colour is serialized and before UpdateViewColor is
			// marked. The climber and question gem follow the same pattern.
			var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
			itemColor.id = colorId;

			AddSerialization("types", "g");
			// The colour code from colors.GetColorCode is stored under its own 'colors' key, next
			// to the 'g' written under 'types'.
			AddSerialization("colors", colors.GetColorCode(colorId));
            item.AddComponent(CId.UpdateViewColor);

			AddItemView("Prefabs/Game/Items/CannonGemPrefab");

			var events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var ev1 = new ItemEvents.Event(){ id = ItemEventId.Rotate};
			ev1.options["direction"] = rotating.direction;
			events.events.Add(ev1);
		}

		/// <summary>
		/// Coloured item with one hitpoint and the standard item score. It is serialized as 'c'
		/// plus its colour code. Blocking and Climbing set it apart from the normal gem.
		/// </summary>
		public void InitClimber(Entity item, int index, ColorId colorId)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Climber);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddHitpoints(1);
			this.AddScoreValue(settings.scoreItem);

		    item.AddComponent(CId.Climbing);
		    item.AddComponent(CId.Dissolvable);
		    item.AddComponent(CId.Charging);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Eatable);
            item.AddComponent(CId.UntargetableByCompanion);

			var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
			itemColor.id = colorId;

			AddSerialization("types", "c");
			AddSerialization("colors", colors.GetColorCode(colorId));
            item.AddComponent(CId.UpdateViewColor);

			AddItemView("Prefabs/Game/Items/ClimberPrefab");
		}

		/// <summary>
		/// View-only entity. No item type, hitpoints or serialization are set, and because
		/// AddItemType is skipped it also gets no ItemType or DelayDestroy component.
		/// </summary>
		public void InitCompanionColorCollect(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Dissolvable);

			AddItemView("Prefabs/Game/Items/CompanionColorCollectPrefab");
        }


        /// <summary>
        /// Explodes with radius 1 and amount 1 and clears all layers regardless of
        /// settings.bombDestroysAllLayers. It has a score of nothing and no serialization entry.
        /// InitSmallBlackHole repeats this with radius 0 and its own prefab.
        /// </summary>
        public void InitBlackHole(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.BlackHole);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddHitpoints(1);

            item.AddComponent(CId.Dissolvable);
            item.AddComponent(CId.Swappable);
            item.AddComponent(CId.AlwaysSwappable);
            item.AddComponent(CId.Movable);
            item.AddComponent(CId.Climbable);

            item.AddComponent(CId.CanExploding);

            var exploding = item.AddComponent<Exploding>(CId.Exploding);
            exploding.radius = 1;
            exploding.amount = 1;
			exploding.destroyAllLayers = true;

			item.AddComponent(CId.CollateralDelay);
			item.AddComponent(CId.Activatable);

			AddItemView("Prefabs/Game/Items/BlackHolePrefab");
		}

		/// <summary>
		/// Identical component set to InitBlackHole; only the explosion radius (0) and the prefab
		/// differ.
		/// </summary>
		public void InitSmallBlackHole(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.BlackHole);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddHitpoints(1);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Climbable);

			item.AddComponent(CId.CanExploding);

			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 0;
			exploding.amount = 1;
			exploding.destroyAllLayers = true;

			item.AddComponent(CId.CollateralDelay);
			item.AddComponent(CId.Activatable);

			AddItemView("Prefabs/Game/Items/SmallBlackHolePrefab");
		}

		/// <summary>
		/// Only type, position and view are set here. No hitpoints, behaviour components or
		/// serialization data are added.
		/// </summary>
		public void InitSnake(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Snake);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			AddItemView("Prefabs/Game/Items/SnakePrefab");
		}

		/// <summary>
		/// Cover-layer cage whose hitpoints come either from level data or from the parameter. The
		/// chosen count feeds the serialization and the hitpoints view event.
		/// </summary>
		public void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "")
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Caged);
			this.AddBoardPosition(LayerId.Covers);
			this.AddScreenPosition();

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			// With level data, the count is read from this cell's Covers-layer 'hitpoints' entry
			// and replaces the parameter. The serialized value and the view event then use the
			// level's number rather than the default 1.
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Covers);
			}
				else
			{
				AddHitpoints(hitpoints);
			}

			// The count is written as text, so 3 becomes '3', stored next to the type code '#'.
			AddSerialization("types", "#");
			AddSerialization("hitpoints", hitpoints.ToString());

			this.InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/CagedItemPrefab");
			// Attaches a PlaySound component under the PlaySoundAtLayerHit id with
			// AudioId.RemoveCage. The background field, creator field, ican and layered items use
			// the same id with other clips.
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCage);
		}

		/// <summary>
		/// Cover-layer magnet with a fixed single hitpoint and no hitpoints view event. It blocks,
		/// swap-blocks and carries Magnet and NeighborHitting. It is serialized as 'M', matching
		/// InitCover.
		/// </summary>
		public void InitMagnetCover(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Magnet);
			this.AddBoardPosition(LayerId.Covers);
			this.AddScreenPosition();

			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Magnet);
			item.AddComponent(CId.NeighborHitting);
			item.AddComponent(CId.UntargetableByCompanion);

			this.AddHitpoints(1);

			this.AddSerialization("types", "M");
			AddItemView("Prefabs/Game/Items/MagnetCoverItemPrefab");
		}

		/// <summary>
		/// Serialization is added before the board position here. Each helper touches only its own
		/// component, so this order does not change the result.
		/// </summary>
		public void InitSpawnClimberCover(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.SpawnClimberField);
			this.AddSerialization("types", "S");
			item.AddComponent(CId.ClimberSpawning);
			item.AddComponent(CId.PreventBossTargeting);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();
		}

		/// <summary>
		/// View-only effect entity on the Items layer: no item type, delay, hitpoints or
		/// serialization.
		/// </summary>
		public void InitColumnBursterEffect(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			AddItemView("Prefabs/Game/Items/ColumnBursterEffectPrefab");
		}

		/// <summary>
		/// Field-layer blocker that loses hitpoints. It takes its count from level data or the
		/// parameter, sends a view event and plays a sound on layer hit, but writes no
		/// serialization data. AddItemType gives this type an extra 0.5 on its destroy delay.
		/// </summary>
		public void InitBackgroundField(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.BackgroundField);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();

	        item.AddComponent(CId.Dissolvable);

			if (initFromLevelData)
			{
				// Hitpoints are read from the Fields layer, not the Covers or Items layer, because
				// this entity sits on the field layer.
				hitpoints = AddHitpointsFromLevel(LayerId.Fields);
			}
			else
			{
				AddHitpoints(hitpoints);
			}

	        InitializeHitpointsView(hitpoints);

			item.AddComponent(CId.LayerScoring);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			AddItemView("Prefabs/Game/Items/BackgroundFieldPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveBackground);
		}

		/// <summary>
		/// Field that can be hit by neighbours, with hitpoints from level data or the parameter. It
		/// is serialized as 'C' plus its hitpoints, the same letter InitField maps to this method.
		/// </summary>
		public void InitCreatorFields(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Creator);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();

			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Creator);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Fields);
			}
			else
			{
				AddHitpoints(hitpoints);
			}

			AddSerialization("types", "C");
			AddSerialization("hitpoints", hitpoints.ToString());

			this.InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/CreatorFieldPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCloud);
		}

		/// <summary>
		/// Only type Empty and a Fields board position are set. No screen position, serialization
		/// or view prefab is requested.
		/// </summary>
		public void InitEmptyField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Empty);
			this.AddBoardPosition(LayerId.Fields);
		}

		/// <summary>
		/// Field marked Enter, drawn with the default background field prefab and serialized as
		/// 'N'.
		/// </summary>
		public void InitEnterField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.EnterField);
			this.AddSerialization("types", "N");

			item.AddComponent(CId.Enter);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();

			AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
		}

		/// <summary>
		/// No item type is set, so unlike the enter field this entity gets no ItemType or
		/// DelayDestroy component. It carries Exit and is serialized as 'E'.
		/// </summary>
		public void InitExitField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddSerialization("types", "E");

			item.AddComponent(CId.Exit);
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();

			AddItemView("Prefabs/Game/Items/ExitField");
		}

		/// <summary>
		/// Uses the generic StaticBoardItem prefab with a 'magnet_bg' sprite on the Fields layer,
		/// passing 9 as the culling layer instead of the default 0. It is not serialized.
		/// </summary>
		public void InitMagnetField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();
			AddLayer("magnet_bg", LayerId.Fields, 9);

			AddItemView("Prefabs/Game/Items/StaticBoardItem");
		}

		/// <summary>
		/// Plain playable field: position and the default background view only, with no type or
		/// serialization.
		/// </summary>
		public void InitNormalField(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddBoardPosition(LayerId.Fields);
			this.AddScreenPosition();

			AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
		}

        /// <summary>
        /// Basic coloured gem. It gets one hitpoint and the standard item score, and is serialized
        /// as '*' plus the colour code.
        /// </summary>
        public void InitNormalGem(Entity item, int index, ColorId colorId)
        {
            this._item = item;
            this._index = index;

            this.Reset();
            this.AddItemType(ItemTypeId.Normal);
            this.AddBoardPosition(LayerId.Items);
            this.AddScreenPosition();
			this.AddHitpoints(1);
			AddScoreValue(settings.scoreItem);

			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.TargetableByBoss);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.Climbable);
            item.AddComponent(CId.Eatable);

			var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
			itemColor.id = colorId;

			// Unlike the question, climber and cannon gems, no UpdateViewColor marker is added.
			// Instead the colour selects the layer sprite through colors.GetSpriteId.
			var spriteId = colors.GetSpriteId(colorId);
			AddLayer(spriteId, LayerId.Items);

			this.AddSerialization("types", "*");
			AddSerialization("colors", colors.GetColorCode(colorId));

            AddItemView("Prefabs/Game/Items/NormalGemPrefab");
        }

        /// <summary>
        /// Coloured gem with the normal gem's movement components, plus SpawnItem,
        /// PreventSuperGemCreation and PreventRainSpawning. It is not Eatable.
        /// </summary>
        public void InitQuestionGem(Entity item, int index, ColorId colorId)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.Question);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddHitpoints(1);
			this.AddScoreValue(settings.scoreItem);

			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.TargetableByBoss);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.Climbable);
            item.AddComponent(CId.SpawnItem);
			item.AddComponent(CId.PreventSuperGemCreation);
			item.AddComponent(CId.PreventRainSpawning);
			item.AddComponent(CId.UntargetableByCompanion);

			var itemColor = item.AddComponent<ItemColor>(CId.ItemColor);
			itemColor.id = colorId;
            item.AddComponent(CId.UpdateViewColor);

			// The view is requested before serialization. The two touch separate components, so
			// the order makes no difference.
			AddItemView("Prefabs/Game/Items/QuestionPrefab");

			AddSerialization("types", "Q");
			AddSerialization("colors", colors.GetColorCode(colorId));
		}

		/// <summary>
		/// Only _item is set and reset. _index keeps whatever the previous call left, and no helper
		/// that reads it is called here.
		/// </summary>
		public void InitBoostItem(Entity item)
		{
			this._item = item;

			this.Reset();

			AddItemView("Prefabs/Game/Boosts/BoostView");
		}

		/// <summary>
		/// Maps a one-character cover code to its Init method. An unknown code matches no case and
		/// leaves the entity untouched, not even reset. initFromLevelData is forwarded only to the
		/// caged and portal covers.
		/// </summary>
		public void InitCover(Entity item, string type, int index, bool initFromLevelData)
		{
			switch (type)
			{
			case "#": // caged item
				InitCagedCover(item, index, initFromLevelData);
				break;
			case "-": // none
				InitNoneItem(item, index, LayerId.Covers);
				break;
			case "M": // magnet
				InitMagnetCover(item, index);
				break;
			case "p":
				InitPortalEntrance(item, index, initFromLevelData);
				break;
			case "P":
				InitPortalExit(item, index, initFromLevelData);
				break;
			case "S": // spawnClimberCover
				InitSpawnClimberCover(item, index);
				break;
			}
		}

		/// <summary>
		/// Placeholder on whatever layer is passed in. It is invisible, magnetic, stops hits and
		/// destroys, and is serialized as 'o', with no screen position or view.
		/// </summary>
		public void InitEmptyItem(Entity item, int index, LayerId layerId)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Empty);
			item.AddComponent(CId.Empty);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.DestroyStopping);
			item.AddComponent(CId.Invisible);

			this.AddBoardPosition(layerId);
            this.AddSerialization("types", "o");
		}

		/// <summary>
		/// Maps a one-character field code to its Init method. 'X' and 'C' pass 1 as the hitpoints
		/// fallback, which is used only when initFromLevelData is false. Unknown codes do nothing.
		/// </summary>
		public void InitField(Entity item, string type, int index, bool initFromLevelData)
		{
			switch (type)
			{
			case "-":
				InitEmptyField(item, index);
				break;
			case "O":
				InitNormalField(item, index);
				break;
			case "A":
				InitSpawningField(item, index);
				break;
			case "X":
				InitBackgroundField(item, index, initFromLevelData, 1);
				break;
			case "C":
				InitCreatorFields(item, index, initFromLevelData, 1);
				break;
			case "E":
				InitExitField(item, index);
				break;
			case "N":
				InitEnterField(item, index);
				break;
			case "m":
				InitMagnetField(item, index);
				break;
			}
		}

		/// <summary>
		/// Minimal marker holding only type None, the None component and a board position on the
		/// given layer. InitCover and InitTutorial both use it for '-'.
		/// </summary>
		public void InitNoneItem(Entity item, int index, LayerId layerId)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.None);
			item.AddComponent(CId.None);

			this.AddBoardPosition(layerId);
		}

		/// <summary>
		/// Tutorial-layer dispatch: 'O' builds a cover, 'X' builds a blocker, '-' builds a None
		/// item, and any other code leaves the entity untouched.
		/// </summary>
		public void InitTutorial(Entity item, string type, int index)
		{
			switch(type)
			{
			case "O": // tutorial cover
				InitTutorialCover(item, index);
				break;
			case "X": // tutorial blocker
				InitTutorialBlocker(item, index);
				break;
			case "-":
				InitNoneItem(item, index, LayerId.Tutorial);
				break;
			}
		}

		/// <summary>
		/// Setting the item type also sets the destroy delay for that type. Methods that skip this
		/// call, such as InitExitField or the view-only effects, get neither component.
		/// </summary>
		protected void AddItemType(ItemTypeId type)
		{
			this._item.EnsureComponent<ItemType>(CId.ItemType).id = type;
			AddItemDelayDestroy(type);
		}

		/// <summary>
		/// Starts from settings.phaseCrossDuration and adjusts it for a few item types. All other
		/// types keep the plain phase duration.
		/// </summary>
		protected void AddItemDelayDestroy(ItemTypeId type)
		{
			var delayRemove = settings.phaseCrossDuration;
			switch(type)
			{
			case ItemTypeId.BackgroundField:
				delayRemove += 0.5f;
				break;
			case ItemTypeId.Bullet:
				// The subtractions are clamped at zero. With a phase of 0.3, a bullet waits 0.18,
				// bombs and rainbows wait 0.28 and background fields wait 0.8. With a phase of
				// 0.1, a bullet waits 0.
				delayRemove = UnityEngine.Mathf.Max(0, delayRemove - 0.12f);
				break;
			case ItemTypeId.Bomb:
			case ItemTypeId.Rainbow:
				delayRemove = UnityEngine.Mathf.Max(0, delayRemove - 0.02f);
				break;
			}

			this._item.EnsureComponent<Delay>(CId.DelayDestroy).delay = delayRemove;
		}

        /// <summary>
        /// Uses AddComponent rather than EnsureComponent, so each entity should receive hitpoints
        /// from one call only, after Reset.
        /// </summary>
        protected void AddHitpoints(int amount)
        {
			var component = this._item.AddComponent<Hitpoints>(CId.Hitpoints);
			component.amount = amount;
        }

		/// <summary>
		/// Returns the stored value so callers can reuse it for serialization and the hitpoints
		/// view event. A null entry converts to 0 through Convert.ToInt32, while non-numeric text
		/// makes it throw FormatException.
		/// </summary>
		protected int AddHitpointsFromLevel(LayerId layerId)
		{
			var hitpoints = this.GetIntFromLevel(layerId, "hitpoints", this._index);			
			this.AddHitpoints(hitpoints);
			return hitpoints;
		}		
		
		/// <summary>
		/// Records the layer and the current _index. Position on the board is stored as a cell
		/// index, not as coordinates.
		/// </summary>
		protected void AddBoardPosition(LayerId layerId)
		{
			var component = this._item.AddComponent<BoardPosition>(CId.BoardPosition);
            component.layerId = layerId;
            component.index = this._index;
		}

		/// <summary>
		/// Screen X depends on the column only, while GetScreenY receives both row and column, so
		/// cells in the same row can be placed at different heights. The UpdateScreenPosition
		/// marker is added alongside the computed coordinates.
		/// </summary>
		protected void AddScreenPosition()
		{
			var component = this._item.AddComponent<ScreenPosition>(CId.ScreenPosition);
            component.x = this.board.GetScreenX(this.board.GetGridX(this._index));
            component.y = this.board.GetScreenY(this.board.GetGridY(this._index), board.GetGridX(_index));
			this._item.AddComponent(CId.UpdateScreenPosition);
		}

		/// <summary>
		/// Both BoardItemLayer and UpdateLayer are obtained with EnsureComponent. All four fields
		/// are written on each call, with color left null and cullingLayer 0 unless supplied.
		/// </summary>
		protected void AddLayer(string spriteId, LayerId layerId, int cullingLayer = 0, Vector4<float> color = null)
		{
            var component = this._item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
            component.id = layerId;
            component.spriteId = spriteId;
            component.color = color;
			component.cullingLayer = cullingLayer;
			this._item.EnsureComponent(CId.UpdateLayer);
		}

		/// <summary>
		/// The product is cast to int, which truncates toward zero. For example, 33 with a factor
		/// of 1.5 gives 49.5, which is stored as 49.
		/// </summary>
		protected void AddScoreValue(int amount, float factor = 1.0f)
		{
			var component = this._item.AddComponent<ScoringValue>(CId.ScoringValue);
			component.amount = (int) (amount * factor);
		}

		/// <summary>
		/// Called several times per item, for 'types', 'colors' and 'hitpoints'. Each call writes
		/// one key by index, so a repeated key replaces its earlier value instead of throwing.
		/// </summary>
		protected void AddSerialization(string key, string value)
		{
			var component = this._item.EnsureComponent<Serialization>(CId.Serialization);
			component.data[key] = value;
        }
        
        /// <summary>
        /// Without an argument, the generic StaticBoardItem prefab is used. The AddItemView marker
        /// is attached next to the prefab id.
        /// </summary>
        protected void AddItemView(string prefabId = "Prefabs/Game/Items/StaticBoardItem")
		{
			var component = this._item.AddComponent<ViewComponent>(CId.ViewComponent);
			component.prefabId = prefabId;
			this._item.AddComponent(CId.AddItemView);
		}

		/// <summary>
		/// Queues an Idle event on the item's event list. The special gems call it before adding
		/// their droid layer sprite.
		/// </summary>
		protected void RunIdleAnimation()
		{
			var comp = this._item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var ev = new ItemEvents.Event(){ id = ItemEventId.Idle};
			comp.events.Add(ev);
		}

        /// <summary>
        /// Both 'hitpoints' and 'hitpointsStart' carry the same starting count, so an item created
        /// with 3 hitpoints sends 3 and 3.
        /// </summary>
        protected void InitializeHitpointsView(int hitpoints)
		{
            var options = new Dictionary<string, object>();
            options.Add("hitpoints", hitpoints);
			options.Add("hitpointsStart", hitpoints);

            var comp = this._item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var ev = new ItemEvents.Event(){ id = ItemEventId.HitpointsChanged, options = options};
            comp.events.Add(ev);
        }

		/// <summary>
		/// The level row is the grid row plus the board's scroll offset, while the column is used
		/// as is. For example, grid row 2 with a scroll offset of 5 reads row 7 of the level layer.
		/// </summary>
		protected string GetStringFromLevel(LayerId layerId, string typeId, int index)
		{
			var layer = this.layerMap.Get(layerId);
			var posX = this.board.GetGridX(index);
			var posY = this.board.GetGridY(index) + this.board.scrollOffset;

			return this.level.GetFromLayer(layer, typeId, posX, posY);
		}

		/// <summary>
		/// Relies on Convert.ToInt32(string): null gives 0, and text that is not a whole number
		/// throws FormatException.
		/// </summary>
		protected int GetIntFromLevel(LayerId layerId, string typeId, int index)
		{
			var value = this.GetStringFromLevel(layerId, typeId, index);
			return Convert.ToInt32(value);
		}

		/// <summary>
		/// Dispatches the reset signal for the stored entity, so it must run after _item is
		/// assigned and before any component is added.
		/// </summary>
		protected void Reset()
		{
			this.resetItem.Dispatch(this._item);
		}

        /// <summary>
        /// The component id chosen by the caller is the slot the PlaySound component is attached
        /// under, such as PlaySoundAtLayerHit or PlaySoundAtDroppableExit.
        /// </summary>
        protected void AddSound(int componentId, AudioId audioId)
        {
            var comp = this._item.AddComponent<PlaySound>(componentId);
            comp.audioId = audioId;            
        }

		/// <summary>
		/// Orange is used for layered blockers such as dirt, ican, layered and viral items, and
		/// purple for bombs, bullets and rainbows and their combinations.
		/// </summary>
		protected void AddScoreColor(UnityEngine.Color color)
		{
			var component = this._item.AddComponent<ScoreColor>(CId.ScoreColor);
			component.color = color;
		}

		/// <summary>
		/// Reads the Covers-layer 'options' string for the current cell, stores it as the
		/// Connection id and returns the same string.
		/// </summary>
		protected string AddConnection()
		{
			var id = GetStringFromLevel(LayerId.Covers, "options", _index);
			var component = this._item.AddComponent<Connection>(CId.Connection);
			component.id = id;
			return id;
		}
        
        /// <summary>
        /// Movable, swappable item-layer blocker with hitpoints read from the Items layer or taken
        /// from the parameter. It is serialized as 'd' plus its hitpoints.
        /// </summary>
        public void InitDirtGem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
        {
            this._item = item;
            this._index = index;

            this.Reset();
            this.AddItemType(ItemTypeId.Dirt);
            this.AddBoardPosition(LayerId.Items);
            this.AddScreenPosition();


			item.AddComponent(CId.HittableByNeighbor);;
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				this.AddHitpoints(hitpoints);
			}

			this.InitializeHitpointsView(hitpoints);
			this.AddScoreColor(Hex4Color.ORANGE);

			this.AddSerialization("types", "d");
			this.AddSerialization("hitpoints", hitpoints.ToString());

            this.AddItemView("Prefabs/Game/Items/DirtPrefab");
        }
        
        /// <summary>
        /// Collectable item whose type id picks its sprite and serialization code. It scores
        /// settings.scoreObjectiveLayer and plays AudioId.CollectFish under
        /// PlaySoundAtDroppableExit.
        /// </summary>
        public void InitDroppingItem(Entity item, int index, ItemTypeId typeId)
        {
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(typeId);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();
			this.AddScoreValue(settings.scoreObjectiveLayer);

			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Droppable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Slipping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.UntargetableByCompanion);

			// For example, Drop3 gives the sprite 'diamond3' and the type code ':', while Drop2
			// gives 'diamond2' and '|'.
			AddLayer(GetSprite(typeId), LayerId.Items);

			this.AddSerialization("types", GetSerialization(typeId));
			this.AddItemView("Prefabs/Game/Items/DroppingItemPrefab");
			this.AddSound(CId.PlaySoundAtDroppableExit, AudioId.CollectFish);
		}

		/// <summary>
		/// Drop2 and Drop3 have their own codes. Every other type id falls through to '!'.
		/// </summary>
		private string GetSerialization(ItemTypeId id)
		{
			switch(id)
			{
			case ItemTypeId.Drop2:
				return "|";
			case ItemTypeId.Drop3:
				return ":";
			default:
				return "!";
			}
		}

        /// <summary>
        /// Mirrors GetSerialization: Drop2 and Drop3 map to their own sprites, and every other type
        /// id maps to 'diamond1'.
        /// </summary>
        private string GetSprite(ItemTypeId id)
		{
			switch(id)
			{
			case ItemTypeId.Drop2:
				return "diamond2";
			case ItemTypeId.Drop3:
				return "diamond3";
			default:
				return "diamond1";
			}
		}

		/// <summary>
		/// Blocking layered item with the same component set as InitLayeredItem, plus
		/// BlockShootingAndExplosions. It is serialized as 'i' and uses the Ican prefab.
		/// </summary>
		public void InitIcanItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			this._item = item;
			this._index = index;

			this.AddItemType(ItemTypeId.Ican);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.BlockShootingAndExplosions);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			this.AddScoreColor(Hex4Color.ORANGE);

			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}

			AddSerialization("types", "i");
			AddSerialization("hitpoints", hitpoints.ToString());

			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/IcanPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveFishCan);
		}

		/// <summary>
		/// Blocking item whose hitpoints come from the Items layer or the parameter. It is
		/// serialized as '=' plus its hitpoints and plays RemoveFishCan on each layer hit.
		/// </summary>
		public void InitLayeredItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			this._item = item;
			this._index = index;

			this.AddItemType(ItemTypeId.Layered);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			this.AddScoreColor(Hex4Color.ORANGE);

			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}

			AddSerialization("types", "=");
			AddSerialization("hitpoints", hitpoints.ToString());

			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/FishcanPrefab");

			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveFishCan);
		}

		/// <summary>
		/// Inert blocker that also blocks shots and explosions. It has no hitpoints or score and is
		/// serialized as 'T'.
		/// </summary>
		public void InitStone(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Stone);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.BlockShootingAndExplosions);
			item.AddComponent(CId.UntargetableByCompanion);

			this.AddSerialization("types", "T");
			AddItemView("Prefabs/Game/Items/StonePrefab");
		}

		/// <summary>
		/// Blocking, slippery item that carries both Viral and Factory. It has no hitpoints and is
		/// serialized as 'W'.
		/// </summary>
		public void InitViralFactoryItem(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.ViralFactory);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddSerialization("types", "W");
			item.AddComponent(CId.Viral);
			item.AddComponent(CId.Factory);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.UntargetableByCompanion);

			AddItemView("Prefabs/Game/Items/ViralFactoryPrefab");
		}

		/// <summary>
		/// Single-hitpoint blocker carrying Viral, with no hitpoints view event. It plays
		/// RemoveCheese on layer hit and is serialized as 'V'.
		/// </summary>
		public void InitViralItem(Entity item, int index)
        {
            this._item = item;
            this._index = index;

            this.Reset();
			this.AddItemType(ItemTypeId.Viral);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddSerialization("types", "V");
			this.AddHitpoints(1);
			AddScoreColor(Hex4Color.ORANGE);

			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Viral);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);

			AddItemView("Prefabs/Game/Items/ViralItemPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCheese);
        }

        /// <summary>
        /// Cover-layer portal entrance. Its Connection id comes from level data or from the caller.
        /// </summary>
        public void InitPortalEntrance(Entity item, int index, bool initFromLevelData, string option = "")
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.PortalEntrance);
			this.AddBoardPosition(LayerId.Covers);
			this.AddScreenPosition();
			this.AddSerialization("types", "p");

			item.AddComponent(CId.PortalEntrance);
			item.AddComponent(CId.UntargetableByCompanion);

			// With level data, the Covers-layer 'options' string replaces the parameter. Otherwise
			// the caller's option, empty by default, becomes the Connection id.
			if (initFromLevelData)
			{
				option = GetStringFromLevel(LayerId.Covers, "options", _index);

			}
			this._item.AddComponent<Connection>(CId.Connection).id = option;

			var prefabId = "Prefabs/Game/Items/PortalEntrancePrefab";
			AddItemView(prefabId);
		}

        /// <summary>
        /// Mirror of InitPortalEntrance with the PortalExit component, serialization code 'P' and
        /// its own prefab. The Connection id is chosen the same way.
        /// </summary>
        public void InitPortalExit(Entity item, int index, bool initFromLevelData, string option = "")
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.PortalExit);
			this.AddBoardPosition(LayerId.Covers);
			this.AddScreenPosition();
			this.AddSerialization("types", "P");

			item.AddComponent(CId.PortalExit);
			item.AddComponent(CId.UntargetableByCompanion);

			if (initFromLevelData)
			{
				option = GetStringFromLevel(LayerId.Covers, "options", _index);
			}
			this._item.AddComponent<Connection>(CId.Connection).id = option;

			var prefabId = "Prefabs/Game/Items/PortalExitPrefab";
			AddItemView(prefabId);
		}

        /// <summary>
        /// Standard bomb. The explosion count and whether it clears all layers are taken from
        /// settings, while the radius is fixed at 1.
        /// </summary>
        public void InitBomb(Entity item, int index)
        {
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Bomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);

			item.AddComponent(CId.CanExploding);
			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			// With settings.bombExplosions at 2 and bombDestroysAllLayers false, the bomb explodes
			// twice with radius 1 and leaves other layers in place.
			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = settings.bombExplosions;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;

			item.AddComponent(CId.Activatable);
			AddScoreColor(Hex4Color.PURPLE);
			// The idle event, the purple score colour and the 'purple_droid' item-layer sprite are
			// the same trio used by the bullet and bomb combinations below.
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types","b");
			AddItemView("Prefabs/Game/Items/BombPrefab");
        }

		/// <summary>
		/// Shooting special gem. It carries CanExploding but no Exploding component, so it has no
		/// explosion radius of its own. It scores settings.scoreBullet and is serialized as 's'.
		/// </summary>
		public void InitBullet(Entity item, int index)
	    {
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Bullet);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBullet);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.BulletShooting);
			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "s");
			AddItemView("Prefabs/Game/Items/BulletPrefab");
		}

		/// <summary>
		/// Colour-solving special gem. It scores settings.scoreRainbow, uses the 'rainbow_droid'
		/// sprite and is serialized as 'r'.
		/// </summary>
		public void InitRainbow(Entity item, int index)
		{
			this._item = item;
			this._index = index;

		    this.Reset();
			this.AddItemType(ItemTypeId.Rainbow);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreRainbow);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ColorSolving);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("rainbow_droid", LayerId.Items);

			AddSerialization("types", "r");
			AddItemView("Prefabs/Game/Items/RainbowPrefab");
		}

		/// <summary>
		/// Same components as InitBomb, except the explosion count is fixed at 2 instead of coming
		/// from settings.bombExplosions.
		/// </summary>
		public void InitSkillBomb(Entity item, int index)
        {
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Bomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);

			item.AddComponent(CId.CanExploding);
			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = 2;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;

			item.AddComponent(CId.Activatable);
			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types","b");
			AddItemView("Prefabs/Game/Items/BombPrefab");
        }

        /// <summary>
        /// Same components as InitBomb, except the explosion count is fixed at 1.
        /// </summary>
        public void InitSkillBombOne(Entity item, int index)
        {
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.Bomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);

			item.AddComponent(CId.CanExploding);
			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = 1;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;

			item.AddComponent(CId.Activatable);
			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types","b");
			AddItemView("Prefabs/Game/Items/BombPrefab");
        }
        
        /// <summary>
        /// Shares type BulletStar, the 'S' code and the BulletStar prefab with InitBulletStar. Only
        /// the CrossShooting component differs from that method's StarShooting.
        /// </summary>
        public void InitSkillCrossLine(Entity item, int index)
        {
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.BulletStar);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

            this.AddHitpoints(1);
			// Combination items score their summed base values scaled by scoreUltraModifier. With
			// scoreBomb at 50 and a modifier of 1.5, this stores (int)(100 * 1.5) = 150.
			AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.CrossShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "S");
			AddItemView("Prefabs/Game/Items/BulletStarPrefab");
        }

        /// <summary>
        /// Same as InitDoubleBomb, except the explosion count is fixed at 1 instead of coming from
        /// settings.bombExplosions.
        /// </summary>
        public void InitSkillDoubleBomb(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.DoubleBomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);

			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 2;
			exploding.amount = 1;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;

			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "B");
			AddItemView("Prefabs/Game/Items/DoubleBombPrefab");
		}

		/// <summary>
		/// Tutorial-layer entity that only blocks input. No view prefab is requested, unlike the
		/// tutorial cover.
		/// </summary>
		public void InitTutorialBlocker(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.TutorialBlocker);
			this.AddBoardPosition(LayerId.Tutorial);
			this.AddScreenPosition();

			item.AddComponent(CId.InputBlocking);
		}

		/// <summary>
		/// Input-blocking tutorial overlay with a view. It gets a target opacity of 0.70, a tween
		/// time of 0.5 and an UpdateOpacity marker.
		/// </summary>
		public void InitTutorialCover(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.TutorialCover);
			this.AddBoardPosition(LayerId.Tutorial);
			this.AddScreenPosition();

			item.AddComponent(CId.InputBlocking);
			this.AddItemView("Prefabs/Game/Items/TutorialCoverPrefab");

			var opacity = item.AddComponent<Opacity>(CId.Opacity);
			opacity.alpha = 0.70f;
			opacity.tweenTime = 0.5f;
			item.EnsureComponent(CId.UpdateOpacity);
		}

        /// <summary>
        /// Bomb and bullet combination. Its score is scoreBomb plus scoreBullet, scaled by
        /// scoreUltraModifier. It shoots through BombShooting and is serialized as 'Z'.
        /// </summary>
        public void InitBulletBomb(Entity item, int index)
		{
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.BulletBomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb + settings.scoreBullet, settings.scoreUltraModifier);

            item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.BombShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "Z");

			AddItemView("Prefabs/Game/Items/BulletBombPrefab");
		}

		/// <summary>
		/// Star-shooting combination scored as twice scoreBomb with the ultra modifier. It is
		/// serialized as 'S'.
		/// </summary>
		public void InitBulletStar(Entity item, int index)
		{
            this._item = item;
            this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.BulletStar);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

            this.AddHitpoints(1);
            AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);

			item.AddComponent(CId.StarShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "S");
			AddItemView("Prefabs/Game/Items/BulletStarPrefab");
		}

        /// <summary>
        /// Explodes with radius 2, taking the explosion count and the all-layer flag from settings.
        /// It is serialized as 'B'.
        /// </summary>
        public void InitDoubleBomb(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.DoubleBomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);

			var exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 2;
			exploding.amount = settings.bombExplosions;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;

			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("purple_droid", LayerId.Items);

			AddSerialization("types", "B");
			AddItemView("Prefabs/Game/Items/DoubleBombPrefab");
		}

		/// <summary>
		/// Colour-sweeping combination scored as twice scoreRainbow with the ultra modifier. It
		/// uses the 'rainbow_droid' sprite and is serialized as 'R'.
		/// </summary>
		public void InitDoubleRainbow(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.DoubleRainbow);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
            AddScoreValue(settings.scoreRainbow * 2, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);

			item.AddComponent(CId.ColorSweeping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("rainbow_droid", LayerId.Items);

			AddSerialization("types", "R");
			AddItemView("Prefabs/Game/Items/DoubleRainbowPrefab");
		}

		/// <summary>
		/// Colour-exploding combination scored as scoreBomb plus scoreRainbow, scaled by the ultra
		/// modifier. It is serialized as 'Y'.
		/// </summary>
		public void InitRainBomb(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.RainBomb);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			this.AddScoreValue(settings.scoreBomb + settings.scoreRainbow, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);

			item.AddComponent(CId.ColorExploding);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("rainbow_droid", LayerId.Items);

			AddSerialization("types", "Y");
			AddItemView("Prefabs/Game/Items/RainbowBombPrefab");
		}

		/// <summary>
		/// Colour-shooting combination scored as scoreRainbow plus scoreBullet, scaled by the ultra
		/// modifier. It is serialized as 'X'.
		/// </summary>
		public void InitRainBullet(Entity item, int index)
		{
			this._item = item;
			this._index = index;

			this.Reset();
			this.AddItemType(ItemTypeId.RainBullet);
			this.AddBoardPosition(LayerId.Items);
			this.AddScreenPosition();

			this.AddHitpoints(1);
			this.AddScoreValue(settings.scoreRainbow + settings.scoreBullet, settings.scoreUltraModifier);

			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);

			item.AddComponent(CId.ColorShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.Eatable);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent(CId.CanExploding);

			item.AddComponent(CId.ActivateOnceOnHit);
            item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);

			AddScoreColor(Hex4Color.PURPLE);
			RunIdleAnimation();
			AddLayer("rainbow_droid", LayerId.Items);

			AddSerialization("types", "X");
			AddItemView("Prefabs/Game/Items/RainbowBulletPrefab");
		}
        
        /// <summary>
        /// Blocking item built around a Wheel component. Its colour count defaults to 6 or is read
        /// from level data.
        /// </summary>
        public void InitWheel(Entity item, int index, bool initFromLevelData = false, int colorCount = 6)
        {
            this._item = item;
            this._index = index;

            this.AddItemType(ItemTypeId.Wheel);
            this.AddBoardPosition(LayerId.Items);
            this.AddScreenPosition();

			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.UntargetableByCompanion);
			item.AddComponent<Score_Scale> (CId.Score_Scale);


			if (initFromLevelData)
			{
				// With level data, the colour count is read from this cell's Items-layer
				// 'hitpoints' entry through Convert.ToInt32, so a null entry yields 0 and
				// non-numeric text throws.
				colorCount = GetIntFromLevel(LayerId.Items, "hitpoints", index);
			}
                        
            // The Wheel component is initialised with the count, and the same number is sent to
            // the view as a SetColorCount event under the 'color_count' key.
            var wheel = item.AddComponent<Wheel>(CId.Wheel);
            wheel.Init(colorCount);

			var comp = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var ev = new ItemEvents.Event(){ id = ItemEventId.SetColorCount};
			ev.options["color_count"] = colorCount;
			comp.events.Add(ev);

			AddSerialization("types", "w");
			AddItemView("Prefabs/Game/Items/WheelPrefab");

        }
    }
}
