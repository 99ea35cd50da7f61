using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Makes the entity the item of the items-layer code at the index (InitItemSignal), through
	/// the item factory. The codes are the ones the factory saves ("types" of Serialization) and
	/// the callers pass: * normal gem, Q question gem, c climber, g cannon gem, + blocker, - window
	/// (no item), o empty, $ boss, % boss part, C cannon, d dirt, = fish can, i ican, T stone,
	/// W viral factory, V viral, ! | : the three droppables, b bomb, s bullet, r rainbow, Z bullet
	/// bomb, S bullet star, B double bomb, R double rainbow, Y rain bomb, X rain bullet, w wheel,
	/// n snake, and the skills' &lt; and # (skill bomb), &gt; (skill cross line) and / (skill
	/// double bomb). With initFromLevelData the colour, hitpoints and options come from the
	/// level's items layer (a colour left open, "-" or "?", stays None or Random for
	/// InitRandomColors); otherwise a coloured item takes a spawn colour of the round and the
	/// defaults. An unknown code makes an empty item.
	/// </summary>
	public class InitItem : Command
	{
		/// <summary>Any of the six directions at random (ItemFactory.InitCannonGem).</summary>
		private const int RANDOM_DIRECTION = 6;

		private static readonly HashSet<string> KNOWN_TYPES = new HashSet<string>
		{
			"*", "Q", "c", "g", "+", "-", "o", "$", "%", "C", "d", "=", "i", "T", "W", "V",
			"!", "|", ":", "b", "s", "r", "Z", "S", "B", "R", "Y", "X", "w", "n", "<", "#", ">", "/"
		};

		[Inject]
		public Entity item { get; set; }

		[Inject]
		public string type { get; set; }

		[Inject]
		public int index { get; set; }

		[Inject]
		public InitItemOptionsVO options { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ResetItemSignal resetItem { get; set; }

		public static bool IsKnownType(string code)
		{
			return code != null && KNOWN_TYPES.Contains(code);
		}

		public override void Execute()
		{
			if (item == null)
			{
				return;
			}
			bool fromLevel = options != null && options.initFromLevelData;

			switch (type)
			{
			case "*":
				itemFactory.InitNormalGem(item, index, GetColor(fromLevel));
				break;
			case "Q":
				itemFactory.InitQuestionGem(item, index, GetColor(fromLevel));
				break;
			case "c":
				itemFactory.InitClimber(item, index, GetColor(fromLevel));
				break;
			case "g":
				itemFactory.InitCannonGem(item, index, GetColor(fromLevel), GetDirection(fromLevel));
				break;
			case "+":
				itemFactory.InitBlockingGem(item, index);
				break;
			case "-":
				itemFactory.InitWindowGem(item, index);
				break;
			case "o":
				itemFactory.InitEmptyItem(item, index, LayerId.Items);
				break;
			case "$":
				itemFactory.InitBoss(item, index);
				break;
			case "%":
				itemFactory.InitBossPart(item, index);
				break;
			case "C":
				itemFactory.InitCannon(item, index, true);
				break;
			case "d":
				itemFactory.InitDirtGem(item, index, fromLevel);
				break;
			case "=":
				// The fish can and the ican do not reset the entity themselves.
				resetItem.Dispatch(item);
				itemFactory.InitLayeredItem(item, index, fromLevel);
				break;
			case "i":
				resetItem.Dispatch(item);
				itemFactory.InitIcanItem(item, index, fromLevel);
				break;
			case "T":
				itemFactory.InitStone(item, index);
				break;
			case "W":
				itemFactory.InitViralFactoryItem(item, index);
				break;
			case "V":
				itemFactory.InitViralItem(item, index);
				break;
			case "!":
				itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop1);
				break;
			case "|":
				itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop2);
				break;
			case ":":
				itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop3);
				break;
			case "b":
				itemFactory.InitBomb(item, index);
				break;
			case "s":
				itemFactory.InitBullet(item, index);
				break;
			case "r":
				itemFactory.InitRainbow(item, index);
				break;
			case "Z":
				itemFactory.InitBulletBomb(item, index);
				break;
			case "S":
				itemFactory.InitBulletStar(item, index);
				break;
			case "B":
				itemFactory.InitDoubleBomb(item, index);
				break;
			case "R":
				itemFactory.InitDoubleRainbow(item, index);
				break;
			case "Y":
				itemFactory.InitRainBomb(item, index);
				break;
			case "X":
				itemFactory.InitRainBullet(item, index);
				break;
			case "w":
				itemFactory.InitWheel(item, index, fromLevel);
				break;
			case "n":
				itemFactory.InitSnake(item, index);
				break;
			case "<":
			case "#":
				itemFactory.InitSkillBomb(item, index);
				break;
			case ">":
				itemFactory.InitSkillCrossLine(item, index);
				break;
			case "/":
				itemFactory.InitSkillDoubleBomb(item, index);
				break;
			default:
				Log.Warning("InitItem: unknown item code '" + type + "' at " + index + "; the cell gets an empty item.");
				itemFactory.InitEmptyItem(item, index, LayerId.Items);
				break;
			}
		}

		private ColorId GetColor(bool fromLevel)
		{
			if (fromLevel)
			{
				return colors.GetColorId(ReadLevel(ConfigLayerId.COLORS));
			}
			ColorId color = round.GetRandomColor();
			return color >= ColorId.Color0 && color < ColorId.None ? color : colors.GetRandColor();
		}

		/// <summary>The cannon gem's direction from the level's options, else at random.</summary>
		private int GetDirection(bool fromLevel)
		{
			int direction;
			if (fromLevel && int.TryParse(ReadLevel(ConfigLayerId.OPTIONS), out direction) && direction >= 0)
			{
				return direction;
			}
			return RANDOM_DIRECTION;
		}

		private string ReadLevel(string typeId)
		{
			int x = board.GetGridX(index);
			int y = board.GetGridY(index) + board.scrollOffset;
			return level.GetFromLayer(ConfigLayerId.ITEMS, typeId, x, y);
		}
	}
}
