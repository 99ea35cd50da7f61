/*
 * Holds one level's settings and its layer matrices, and moves them between the levels config JSON
 * and typed properties. The constructor and Update both start from Clear, which puts back the
 * LevelDefault values and fresh collections; Update then reads each key with the default as
 * fallback and ends with ReadLayers, which builds _layers from the LevelDefault.Layers copies
 * overlaid by the level's own matrices. Serialize writes the same keys back, and Clone round-trips
 * through it. GetFromLayer, SetToLayer and GetMatrix read and edit _layers, and new matrices take
 * the width and height current at that moment.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
    /// <summary>
    /// One level of the levels config (an entry of its "content"). The settings are read by their
    /// property names, with LevelDefault.Values for the ones a level leaves out. The layers
    /// ("fields", "items", "covers", "tutorial", see ConfigLayerId) are objects of matrices by type
    /// ("types", "hitpoints", "colors", "options", "connections"), each a list of rows; the
    /// LevelDefault.Layers matrices stand in for missing ones. Item types, skills and the companion
    /// are written by their enum names (numbers are read too), colours by their colour codes.
    /// Serialize writes the same form back.
    /// </summary>
    public class Level : ILevel
    {
        /// <summary>
        /// Update and Serialize share these keys, so a renamed key changes both the read and the
        /// written form.
        /// </summary>
        private const string ID = "id";
        private const string NAME = "name";
        private const string LEVEL_NUM = "levelNum";
        private const string WIDTH = "width";
        private const string HEIGHT = "height";
        private const string MAX_MOVES = "maxMoves";
        private const string ENERGY = "energy";
        private const string BOSS_NAME = "bossName";
        private const string SPAWNING_SET_NAME = "spawningSetName";
        private const string COMPANION_TYPE = "companionType";
        private const string COMPANION_REQUIRED_CHARGE = "companionRequiredCharge";
        private const string SUPER_MERGING_ENABLED = "superMergingEnabled";
        private const string PREVENT_ITEMS = "preventItems";
        private const string ENSURE_ITEMS = "ensureItems";
        private const string STAR_THRESHOLDS = "starThresholds";
        private const string TYPE_WINNING_CONDITIONS = "typeWinningConditions";
        private const string SKILL_WINNING_CONDITIONS = "skillWinningConditions";
        private const string COLOR_WINNING_CONDITIONS = "colorWinningConditions";
        private const string COLOR_WINNING_COLORS = "colors";
        private const string COLOR_WINNING_AMOUNT = "amount";
        private const string COLOR_SPAWN_PERCENTAGES = "colorSpawnPercentages";
        private const string ITEM_SPAWN_PERCENTAGES = "itemSpawnPercentages";
        private const string COLOR_SPAWNING_ORDER = "colorSpawningOrder";
        private const string MIN_SCORE_WINNING_CONDITION = "minScoreWinningCondition";
        private const string ACS_MIN = "acsMin";
        private const string ACS_MAX = "acsMax";

        /// <summary>
        /// A bossName of "0" (the default) means no boss.
        /// </summary>
        private const string NO_BOSS = "0";
        /// <summary>
        /// Used as the fill of new and padded matrices, and as the value GetFromLayer returns for a
        /// matrix that is not there.
        /// </summary>
        private const char EMPTY_CELL = '-';

        /// <summary>
        /// ReadLayers reads only these keys from the level data; any other top-level object is not
        /// taken as a layer.
        /// </summary>
        private static readonly string[] LAYER_IDS =
        {
            ConfigLayerId.FIELDS, ConfigLayerId.ITEMS, ConfigLayerId.COVERS, ConfigLayerId.TUTORIAL
        };

        private readonly ISettings _settings;
        private readonly IGameConfig _gameConfig;
        private readonly IColors _colors;

        /// <summary>
        /// Maps layer id to type id to matrix; Clear replaces the whole dictionary, so matrices
        /// handed out earlier stay with the old one.
        /// </summary>
        private Dictionary<string, Dictionary<string, LevelMatrix>> _layers = new Dictionary<string, Dictionary<string, LevelMatrix>>();

        public Level(ISettings settings, IGameConfig gameConfig, IColors colors)
        {
            _settings = settings;
            _gameConfig = gameConfig;
            _colors = colors;
            // Clear runs here so that a Level that never gets Update still has defaults and
            // non-null collections.
            Clear();
        }

        public string id { get; set; }
        public string name { get; set; }
        public int levelNum { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int maxMoves { get; set; }
        public int energy { get; set; }
        public string bossName { get; set; }
        public string spawningSetName { get; set; }
        public CompanionTypeId companionType { get; set; }
        public int companionRequiredCharge { get; set; }
        public bool superMergingEnabled { get; set; }
        public IList<ItemTypeId> preventItems { get; set; }
        public IDictionary<ItemTypeId, int> ensureItems { get; set; }
        public IList<int> starThresholds { get; set; }
        public IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        public Dictionary<CompanionTypeId, int> skillWinningConditions { get; set; }
        public IList<ColorWinningCondition> colorWinningConditions { get; set; }
        public IDictionary<ColorId, int> colorSpawnPercentages { get; set; }
        public IDictionary<string, int> itemSpawnPercentages { get; set; }
        public List<ColorId> colorSpawningOrder { get; set; }
        public int minScoreWinningCondition { get; set; }
        public int acsMin { get; set; }
        public int acsMax { get; set; }

        public bool hasBoss
        {
            get
            {
                if (string.IsNullOrEmpty(bossName) || bossName == NO_BOSS)
                {
                    return false;
                }
                // Without the game config only the name can tell.
                if (_gameConfig == null || _gameConfig.bosses == null)
                {
                    return true;
                }
                // With a config present, a name the config does not know reads as no boss, so
                // InitBoss then gets null boss data.
                return _gameConfig.GetBoss(bossName) != null;
            }
        }

        public void Update(JSONNode data)
        {
            // Clear creates new lists and dictionaries, so nothing from an earlier Update carries
            // over and references taken earlier keep the old data.
            Clear();
            if (data == null)
            {
                return;
            }

            id = data.GetString(ID, null);
            name = data.GetString(NAME, string.Empty);
            // A level with neither id nor name ends up with an empty id, since name falls back to
            // an empty string.
            if (id == null)
            {
                id = name;
            }
            levelNum = data.GetInt(LEVEL_NUM, 0);

            // These fallbacks are the LevelDefault values Clear just set, so a missing key keeps
            // the default; the keys below fall back to empty or zero instead.
            maxMoves = data.GetInt(MAX_MOVES, maxMoves);
            energy = data.GetInt(ENERGY, energy);
            bossName = data.GetString(BOSS_NAME, bossName);
            superMergingEnabled = data.GetBoolean(SUPER_MERGING_ENABLED, superMergingEnabled);
            acsMin = data.GetInt(ACS_MIN, acsMin);
            acsMax = data.GetInt(ACS_MAX, acsMax);

            spawningSetName = data.GetString(SPAWNING_SET_NAME, string.Empty);
            // The companion may be written by enum name or number; anything else, or an undefined
            // number, gives None.
            companionType = ReadEnum(data.Get(COMPANION_TYPE), CompanionTypeId.None);
            companionRequiredCharge = data.GetInt(COMPANION_REQUIRED_CHARGE, 0);
            minScoreWinningCondition = data.GetInt(MIN_SCORE_WINNING_CONDITION, 0);

            foreach (JSONNode node in Items(data.GetCollection(PREVENT_ITEMS, null)))
            {
                ItemTypeId type;
                // Entries that are not a defined ItemTypeId are skipped, while repeated types are
                // all kept.
                if (TryReadEnum(node, out type))
                {
                    preventItems.Add(type);
                }
            }
            // Keys that do not parse as a defined enum name or number are dropped from these count
            // maps.
            ReadEnumCounts(data.GetDictionary(ENSURE_ITEMS, null), ensureItems);
            ReadEnumCounts(data.GetDictionary(TYPE_WINNING_CONDITIONS, null), typeWinningConditions);
            ReadEnumCounts(data.GetDictionary(SKILL_WINNING_CONDITIONS, null), skillWinningConditions);

            foreach (JSONNode node in Items(data.GetCollection(STAR_THRESHOLDS, null)))
            {
                // Thresholds are kept in file order; GetStarsForScore counts every reached one, so
                // the order does not change the star count.
                starThresholds.Add(node.AsInt());
            }

            foreach (JSONNode node in Items(data.GetCollection(COLOR_WINNING_CONDITIONS, null)))
            {
                ColorWinningCondition condition = new ColorWinningCondition();
                condition.amount = node.GetInt(COLOR_WINNING_AMOUNT, 0);
                foreach (JSONNode color in Items(node.GetCollection(COLOR_WINNING_COLORS, null)))
                {
                    // Each colour is read through ReadColor, so a colour code and a ColorId name
                    // both work.
                    condition.colors.Add(ReadColor(color));
                }
                colorWinningConditions.Add(condition);
            }

            JSONObject colorSpawn = data.GetDictionary(COLOR_SPAWN_PERCENTAGES, null);
            if (colorSpawn != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in colorSpawn)
                {
                    // Two keys that map to the same ColorId leave only the later value.
                    colorSpawnPercentages[ReadColor(pair.Key)] = pair.Value.AsInt();
                }
            }
            JSONObject itemSpawn = data.GetDictionary(ITEM_SPAWN_PERCENTAGES, null);
            if (itemSpawn != null)
            {
                foreach (KeyValuePair<string, JSONNode> pair in itemSpawn)
                {
                    // Item spawn keys stay as the raw strings of the file and are not parsed.
                    itemSpawnPercentages[pair.Key] = pair.Value.AsInt();
                }
            }
            foreach (JSONNode color in Items(data.GetCollection(COLOR_SPAWNING_ORDER, null)))
            {
                colorSpawningOrder.Add(ReadColor(color));
            }

            // Layers come last because ReadLayers sets width and height from the matrices when the
            // level does not give them.
            ReadLayers(data);
        }

        public string GetFromLayer(string layerId, string typeId, int x, int y)
        {
            LevelMatrix matrix = FindMatrix(layerId, typeId);
            // A missing matrix is not created here, unlike GetMatrix, so reading never adds layers
            // that Serialize would then write.
            return matrix != null ? matrix.Get(x, y) : EMPTY_CELL.ToString();
        }

        public void SetToLayer(string layerId, string typeId, int x, int y, string value)
        {
            GetMatrix(layerId, typeId).Set(x, y, value);
        }

        /// <summary>
        /// The matrix of that layer and type; one filled with "-" is added when the level has none.
        /// </summary>
        public LevelMatrix GetMatrix(string layerId, string typeId)
        {
            LevelMatrix matrix = FindMatrix(layerId, typeId);
            if (matrix == null)
            {
                // The new matrix uses width and height as they are now, so a size changed later
                // does not resize it.
                matrix = new LevelMatrix(width, height, EMPTY_CELL);
                Dictionary<string, LevelMatrix> layer;
                if (!_layers.TryGetValue(layerId, out layer))
                {
                    layer = new Dictionary<string, LevelMatrix>();
                    _layers[layerId] = layer;
                }
                layer[typeId] = matrix;
            }
            return matrix;
        }

        public bool IsObjectiveType(ItemTypeId typeId)
        {
            // Any key counts, even with an amount of zero.
            return typeWinningConditions.ContainsKey(typeId);
        }

        /// <summary>
        /// How many of the ascending star thresholds the score reaches.
        /// </summary>
        public int GetStarsForScore(int score)
        {
            int stars = 0;
            foreach (int threshold in starThresholds)
            {
                // Example: thresholds 1000, 2000, 3000 and a score of 2500 give 2 stars; a score
                // of 999 gives 0.
                if (score >= threshold)
                {
                    stars++;
                }
            }
            return stars;
        }

        /// <summary>
        /// A copy through Serialize and Update, so the copy has its own lists and matrices.
        /// </summary>
        public ILevel Clone()
        {
            Level copy = new Level(_settings, _gameConfig, _colors);
            // The copy shares the settings, game config and colours services; everything else goes
            // through JSON and is rebuilt from scratch.
            copy.Update(JSON.Deserialize(JSON.Serialize(Serialize())));
            return copy;
        }

        public IDictionary<string, object> Serialize()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            result[ID] = id;
            result[NAME] = name;
            result[LEVEL_NUM] = levelNum;
            result[WIDTH] = width;
            result[HEIGHT] = height;
            result[MAX_MOVES] = maxMoves;
            result[ENERGY] = energy;
            result[BOSS_NAME] = bossName;
            result[SUPER_MERGING_ENABLED] = superMergingEnabled;
            result[ACS_MIN] = acsMin;
            result[ACS_MAX] = acsMax;
            result[SPAWNING_SET_NAME] = spawningSetName;
            // Written by enum name so that TryReadEnum reads it back.
            result[COMPANION_TYPE] = companionType.ToString();
            result[COMPANION_REQUIRED_CHARGE] = companionRequiredCharge;
            result[MIN_SCORE_WINNING_CONDITION] = minScoreWinningCondition;

            List<string> prevent = new List<string>();
            foreach (ItemTypeId type in preventItems)
            {
                prevent.Add(type.ToString());
            }
            result[PREVENT_ITEMS] = prevent;
            result[ENSURE_ITEMS] = WriteEnumCounts(ensureItems);
            result[TYPE_WINNING_CONDITIONS] = WriteEnumCounts(typeWinningConditions);
            result[SKILL_WINNING_CONDITIONS] = WriteEnumCounts(skillWinningConditions);
            // A new list, so the result does not change when starThresholds changes later.
            result[STAR_THRESHOLDS] = new List<int>(starThresholds);

            List<object> colorConditions = new List<object>();
            foreach (ColorWinningCondition condition in colorWinningConditions)
            {
                List<string> codes = new List<string>();
                foreach (ColorId color in condition.colors)
                {
                    codes.Add(WriteColor(color));
                }
                Dictionary<string, object> entry = new Dictionary<string, object>();
                entry[COLOR_WINNING_COLORS] = codes;
                entry[COLOR_WINNING_AMOUNT] = condition.amount;
                colorConditions.Add(entry);
            }
            result[COLOR_WINNING_CONDITIONS] = colorConditions;

            Dictionary<string, int> colorSpawn = new Dictionary<string, int>();
            foreach (KeyValuePair<ColorId, int> pair in colorSpawnPercentages)
            {
                // Colours are written as colour codes, the form ReadColor tries after enum names.
                colorSpawn[WriteColor(pair.Key)] = pair.Value;
            }
            result[COLOR_SPAWN_PERCENTAGES] = colorSpawn;
            result[ITEM_SPAWN_PERCENTAGES] = new Dictionary<string, int>(itemSpawnPercentages);
            List<string> order = new List<string>();
            foreach (ColorId color in colorSpawningOrder)
            {
                order.Add(WriteColor(color));
            }
            result[COLOR_SPAWNING_ORDER] = order;

            // Layers are written as top-level keys next to the settings, which matches how
            // ReadLayers finds them; every layer in _layers is written, including the default
            // ones.
            foreach (KeyValuePair<string, Dictionary<string, LevelMatrix>> layer in _layers)
            {
                Dictionary<string, object> matrices = new Dictionary<string, object>();
                foreach (KeyValuePair<string, LevelMatrix> matrix in layer.Value)
                {
                    matrices[matrix.Key] = matrix.Value.ToRows();
                }
                result[layer.Key] = matrices;
            }
            return result;
        }

        /// <summary>
        /// Back to the LevelDefault values and empty lists.
        /// </summary>
        private void Clear()
        {
            id = string.Empty;
            name = string.Empty;
            levelNum = 0;
            // Convert lets LevelDefault.Values hold these values as any convertible type.
            maxMoves = Convert.ToInt32(LevelDefault.Values[MAX_MOVES]);
            energy = Convert.ToInt32(LevelDefault.Values[ENERGY]);
            bossName = Convert.ToString(LevelDefault.Values[BOSS_NAME]);
            superMergingEnabled = Convert.ToBoolean(LevelDefault.Values[SUPER_MERGING_ENABLED]);
            acsMin = Convert.ToInt32(LevelDefault.Values[ACS_MIN]);
            acsMax = Convert.ToInt32(LevelDefault.Values[ACS_MAX]);
            spawningSetName = string.Empty;
            companionType = CompanionTypeId.None;
            companionRequiredCharge = 0;
            minScoreWinningCondition = 0;
            preventItems = new List<ItemTypeId>();
            ensureItems = new Dictionary<ItemTypeId, int>();
            starThresholds = new List<int>();
            typeWinningConditions = new Dictionary<ItemTypeId, int>();
            skillWinningConditions = new Dictionary<CompanionTypeId, int>();
            colorWinningConditions = new List<ColorWinningCondition>();
            colorSpawnPercentages = new Dictionary<ColorId, int>();
            itemSpawnPercentages = new Dictionary<string, int>();
            colorSpawningOrder = new List<ColorId>();
            _layers = new Dictionary<string, Dictionary<string, LevelMatrix>>();
            // A fresh level takes its size from the default items types matrix until ReadLayers or
            // the data sets another one.
            LevelMatrix size = LevelDefault.Layers[ConfigLayerId.ITEMS][ConfigLayerId.TYPES];
            width = size.width;
            height = size.height;
        }

        /// <summary>
        /// Reads the layer matrices. Without "width" and "height" the size is that of the widest
        /// row and the longest matrix. Matrices the level lacks are copies of LevelDefault.Layers.
        /// </summary>
        private void ReadLayers(JSONNode data)
        {
            Dictionary<string, Dictionary<string, List<string>>> rowsByLayer = new Dictionary<string, Dictionary<string, List<string>>>();
            // These track the widest row and the most rows over all matrices of all layers.
            int maxWidth = 0;
            int maxHeight = 0;
            foreach (string layerId in LAYER_IDS)
            {
                JSONObject layer = data.GetDictionary(layerId, null);
                if (layer == null)
                {
                    continue;
                }
                Dictionary<string, List<string>> matrices = new Dictionary<string, List<string>>();
                foreach (KeyValuePair<string, JSONNode> pair in layer)
                {
                    List<string> rows = ReadRows(pair.Value);
                    if (rows == null)
                    {
                        continue;
                    }
                    matrices[pair.Key] = rows;
                    maxHeight = Math.Max(maxHeight, rows.Count);
                    foreach (string row in rows)
                    {
                        maxWidth = Math.Max(maxWidth, row.Length);
                    }
                }
                rowsByLayer[layerId] = matrices;
            }

            // Example: an items types matrix with rows "abc" and "ab", and a covers matrix with
            // four rows, give width 3 and height 4; with no rows at all the size stays as Clear
            // left it.
            if (maxWidth > 0)
            {
                width = maxWidth;
                height = maxHeight;
            }
            // Explicit width and height keys win over the measured size.
            width = data.GetInt(WIDTH, width);
            height = data.GetInt(HEIGHT, height);

            // The defaults go in first, as clones so that editing a level never changes
            // LevelDefault.Layers, and the level's own matrices then replace the ones with the
            // same layer and type.
            foreach (KeyValuePair<string, Dictionary<string, LevelMatrix>> layer in LevelDefault.Layers)
            {
                Dictionary<string, LevelMatrix> matrices = new Dictionary<string, LevelMatrix>();
                foreach (KeyValuePair<string, LevelMatrix> matrix in layer.Value)
                {
                    matrices[matrix.Key] = matrix.Value.Clone();
                }
                _layers[layer.Key] = matrices;
            }
            foreach (KeyValuePair<string, Dictionary<string, List<string>>> layer in rowsByLayer)
            {
                Dictionary<string, LevelMatrix> matrices;
                if (!_layers.TryGetValue(layer.Key, out matrices))
                {
                    matrices = new Dictionary<string, LevelMatrix>();
                    _layers[layer.Key] = matrices;
                }
                foreach (KeyValuePair<string, List<string>> rows in layer.Value)
                {
                    // Short matrices get empty rows until they reach height; rows past height are
                    // left in place.
                    while (rows.Value.Count < height)
                    {
                        rows.Value.Add(string.Empty);
                    }
                    matrices[rows.Key] = new LevelMatrix(rows.Value, width, EMPTY_CELL);
                }
            }
        }

        /// <summary>
        /// A list of row strings; a single string is taken as one row.
        /// </summary>
        private static List<string> ReadRows(JSONNode node)
        {
            if (node == null)
            {
                return null;
            }
            JSONArray array = node.AsCollection();
            if (array == null)
            {
                string text = node.AsString();
                // A node that is neither an array nor a string gives null, and ReadLayers skips
                // that matrix.
                return text == null ? null : new List<string> { text };
            }
            List<string> rows = new List<string>();
            foreach (JSONNode row in array)
            {
                // Null entries become empty rows, so the row count still matches the array.
                rows.Add(row != null ? row.AsString(string.Empty) : string.Empty);
            }
            return rows;
        }

        private LevelMatrix FindMatrix(string layerId, string typeId)
        {
            Dictionary<string, LevelMatrix> layer;
            LevelMatrix matrix;
            // The null checks come first because a Dictionary lookup with a null key throws.
            if (layerId != null && typeId != null && _layers.TryGetValue(layerId, out layer) && layer.TryGetValue(typeId, out matrix))
            {
                return matrix;
            }
            return null;
        }

        private ColorId ReadColor(JSONNode node)
        {
            return ReadColor(node != null ? node.AsString() : null);
        }

        /// <summary>
        /// A colour code of the Colors model, or a ColorId name.
        /// </summary>
        private ColorId ReadColor(string code)
        {
            ColorId color;
            // Numeric strings are kept away from Enum.TryParse, which would accept any number; "3"
            // is therefore looked up as a colour code, not as the enum value 3.
            if (code != null && !int.TryParse(code, out _) && Enum.TryParse(code, true, out color))
            {
                return color;
            }
            // Without the colours model, a string that is not a ColorId name reads as None.
            return _colors != null ? _colors.GetColorId(code) : ColorId.None;
        }

        private string WriteColor(ColorId color)
        {
            // Without the colours model, the colour is written as its enum number.
            return _colors != null ? _colors.GetColorCode(color) : ((int)color).ToString();
        }

        private static IEnumerable<JSONNode> Items(JSONArray array)
        {
            // A missing array reads as empty, so callers can loop over it without a null check.
            return array != null ? (IEnumerable<JSONNode>)array : new JSONNode[0];
        }

        private static T ReadEnum<T>(JSONNode node, T defaultValue) where T : struct
        {
            T value;
            return TryReadEnum(node, out value) ? value : defaultValue;
        }

        /// <summary>
        /// An enum name, or its number.
        /// </summary>
        private static bool TryReadEnum<T>(JSONNode node, out T value) where T : struct
        {
            value = default(T);
            string text = node != null ? node.AsString() : null;
            return text != null && TryParseEnum(text, out value);
        }

        private static bool TryParseEnum<T>(string text, out T value) where T : struct
        {
            // IsDefined is needed because Enum.TryParse also accepts numbers that no member has,
            // such as "999"; Trim lets names written with spaces around them still match.
            return Enum.TryParse(text.Trim(), true, out value) && Enum.IsDefined(typeof(T), value);
        }

        private static void ReadEnumCounts<T>(JSONObject counts, IDictionary<T, int> result) where T : struct
        {
            if (counts == null)
            {
                return;
            }
            foreach (KeyValuePair<string, JSONNode> pair in counts)
            {
                T key;
                if (TryParseEnum(pair.Key, out key))
                {
                    result[key] = pair.Value.AsInt();
                }
            }
        }

        private static Dictionary<string, int> WriteEnumCounts<T>(IDictionary<T, int> counts)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (KeyValuePair<T, int> pair in counts)
            {
                // Keys are written as enum names, which TryParseEnum reads back.
                result[pair.Key.ToString()] = pair.Value;
            }
            return result;
        }
    }
}
