using System.Collections.Generic;
using System.Text;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Writes the board as the level config writes a level (SerializeBoardSignal): for each layer
	/// (fields, items, covers) its "types", "colors" and "hitpoints" matrices, one string a row,
	/// one character a cell, from the codes the items saved (Serialization; a plain field is "O", a background
	/// field "X")
	/// and their colours and hitpoints now; "-" where a cell has none. The filled dictionary is the caller's.
	/// </summary>
	public class SerializeBoard : Command
	{
		private const char NONE = '-';

		private static readonly LayerId[] LAYERS = { LayerId.Fields, LayerId.Items, LayerId.Covers };

		[Inject]
		public IDictionary<string, IDictionary<string, IList<string>>> result { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILayerMap layerMap { get; set; }

		[Inject]
		public IColors colors { get; set; }

		public override void Execute()
		{
			if (result == null)
			{
				return;
			}
			foreach (LayerId layerId in LAYERS)
			{
				var layer = new Dictionary<string, IList<string>>();
				layer[ConfigLayerId.TYPES] = Rows(layerId, ConfigLayerId.TYPES);
				layer[ConfigLayerId.COLORS] = Rows(layerId, ConfigLayerId.COLORS);
				layer[ConfigLayerId.HITPOINTS] = Rows(layerId, ConfigLayerId.HITPOINTS);
				result[layerMap.Get(layerId)] = layer;
			}
		}

		private IList<string> Rows(LayerId layerId, string key)
		{
			var rows = new List<string>();
			for (int y = 0; y < board.height; y++)
			{
				var row = new StringBuilder();
				for (int x = 0; x < board.width; x++)
				{
					row.Append(Cell(layerId, board.GetItemAt(layerId, board.GetIndex(x, y)), key));
				}
				rows.Add(row.ToString());
			}
			return rows;
		}

		private char Cell(LayerId layerId, Entity item, string key)
		{
			if (item == null)
			{
				return NONE;
			}
			string code = null;
			if (key == ConfigLayerId.COLORS)
			{
				ItemColor color = item.GetComponent<ItemColor>(CId.ItemColor);
				code = color != null ? colors.GetColorCode(color.id) : null;
			}
			else if (key == ConfigLayerId.HITPOINTS)
			{
				Hitpoints hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
				code = hitpoints != null && item.HasComponent(CId.LayerScoring) ? hitpoints.amount.ToString() : null;
			}
			else
			{
				Serialization serialization = item.GetComponent<Serialization>(CId.Serialization);
				if (serialization != null)
				{
					serialization.data.TryGetValue(key, out code);
				}
				if (code == null && layerId == LayerId.Fields)
				{
					code = FieldCode(item);
				}
			}
			return string.IsNullOrEmpty(code) ? NONE : code[code.Length - 1];
		}

		/// <summary>The fields that save no code: plain, background and the empty field outside the playing area.</summary>
		private static string FieldCode(Entity item)
		{
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			if (type == null)
			{
				return ConfigFieldType.NORMAL;
			}
			if (type.id == ItemTypeId.BackgroundField)
			{
				return ConfigFieldType.BACKGROUND;
			}
			return type.id == ItemTypeId.Empty ? ConfigFieldType.EMPTY : ConfigFieldType.NORMAL;
		}
	}
}
