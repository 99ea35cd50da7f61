/*
 * Parses the game config into boss definitions and named spawning sets. Update must run before any
 * set lookup, because the set list is created there. Boss ammo names are lowercased and matched
 * against a fixed table of board codes and layers. Spawning items map display names to
 * single-letter codes and carry cumulative probabilities. Lookups by name scan linearly and return
 * the first match or null.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4 {
	public class GameConfig : IGameConfig
    {
        private const string BOSSES_KEY = "bosses";
        private const string HITPOINTS_KEY = "hitpoints";
        private const string INTERVAL_KEY = "interval";
        private const string NAME_KEY = "name";
        private const string ATTACK_KEY = "attack";
        private const string AMMO_KEY = "ammo";
        private const string TYPE_KEY = "type";
        private const string AMOUNT_KEY = "amount";
        private const string PROBABILITY_KEY = "probability";
        private const string PATTERN_KEY = "pattern";
        /// <summary>
        /// The key is read exactly as spelled here.
        /// </summary>
        private const string SPAWNING_SETS_KEY = "spawingSets";
        private const string ITEMS_KEY = "items";

        /// <summary>
        /// Maps a lowercase ammo name to the board code and layer written into AmmoData.
        /// </summary>
        struct BossType
        {
            public string type;
            public LayerId layerId;
            public string name;
        }

        public class SpawingItem
        {
            public string type;
            public int probability;
            public int hitpoints;
            /// <summary>
            /// Sum of this item's probability and the probabilities of all earlier entries in the
            /// same set, including entries dropped for an unknown type.
            /// </summary>
            public int accumulatedProbability;
        }

        public class SpawingSet
        {
            public string name;
            public List<SpawingItem> items = new List<SpawingItem>();
        }

        private IList<SpawingSet> _spawningSets;

        private List<BossType> bossTypes = new List<BossType>
                                               {
                                                   new BossType {name = "fishcan", type = "=", layerId = LayerId.Items},
                                                   new BossType
                                                       {
                                                           name = "dirt",
                                                           type = "d",
                                                           layerId = LayerId.Items
                                                       },
                                                   new BossType
                                                       {
                                                           name = "cheese",
                                                           type = "V",
                                                           layerId = LayerId.Items
                                                       },
                                                   new BossType
                                                       {
                                                           name = "cage",
                                                           type = "#",
                                                           layerId = LayerId.Covers
                                                       },
                                                   new BossType
                                                       {
                                                           name = "creator",
                                                           type = "C",
                                                           layerId = LayerId.Fields
                                                       }
                                               };

        /// <summary>
        /// Keys are the type strings read from spawning items. Entries whose type is not listed
        /// here are left out of their set.
        /// </summary>
        private Dictionary<string, string> _itemTypes = new Dictionary<string, string>
                                                            {
                                                                {"Line Droid", "s"},
                                                                {"Ring Droid", "b"},
                                                                {"Rainbow Droid", "r"},
                                                                {"Star Droid", "S"},
                                                                {"Tri Droid", "Z"},
                                                                {"Double Ring Droid", "B"},
                                                                {"Ring Rainbow Droid", "Y"},
                                                                {"Line Rainbow Droid", "X"},
                                                                {"Double Rainbow Droid", "R"},
                                                                {"Fish Can", "="},
                                                                {"Cage", "#"},
                                                                {"Viral", "V"},
                                                                {"Dirt", "d"}
                                                            };

        public List<BossData> bosses { get; private set; }

        /// <summary>
        /// Both the boss list and the spawning set list are replaced on each call, not merged.
        /// </summary>
        public void Update(JSONNode data) {
            UpdateBoss(data.GetCollection(BOSSES_KEY));
            UpdateSpawningSets(data.GetCollection(SPAWNING_SETS_KEY));
        }

        private void UpdateSpawningSets(IList<JSONNode> data)
        {
            _spawningSets = new List<SpawingSet>();

            foreach (JSONNode node in data)
            {
                JSONArray spawningItems = node.GetCollection(ITEMS_KEY);
                List<SpawingItem> spawning = GetSpawingItems(spawningItems);
                _spawningSets.Add(new SpawingSet {name = node.GetString(NAME_KEY), items = spawning});
            }
        }

        private List<SpawingItem> GetSpawingItems(IList<JSONNode> data)
        {
            List<SpawingItem> items = new List<SpawingItem>();

            int accumulatedProbability = 0;

            foreach (JSONNode node in data)
            {
                string name;
                string type = node.GetString(TYPE_KEY);
                int probability = node.GetInt(PROBABILITY_KEY);
                // The probability is added before the type check, so an unknown type still takes
                // up its share: A 20, unknown 30, B 50 give A 20 and B 100.
                accumulatedProbability += probability;

                if (_itemTypes.TryGetValue(type, out name))
                {
                    items.Add(
                        new SpawingItem
                            {
                                type = name,
                                hitpoints = node.GetInt(HITPOINTS_KEY),
                                probability = probability,
                                accumulatedProbability = accumulatedProbability
                            }
                        );
                }
            }

            return items;
        }

        /// <summary>
        /// Returns the first set with an exactly equal name, or null. Calling it before Update
        /// throws, because the set list is still null.
        /// </summary>
        public SpawingSet GetSpawiningSet(string name)
        {
            SpawingSet set = null;

            foreach (SpawingSet spawingSet in _spawningSets)
            {
                if (spawingSet.name == name)
                {
                    set = spawingSet;
                    break;
                }
            }

            return set;
        }

        /// <summary>
        /// Builds a new name list, in load order, on each read.
        /// </summary>
        public List<string> availableSpawningSets
        {
            get
            {
                List<string> sets = new List<string>();
                foreach (SpawingSet spawingSet in _spawningSets)
                {
                    sets.Add(spawingSet.name);
                }

                return sets;
            }
        }

        public void UpdateBoss(IList<JSONNode> data) {
            bosses = new List<BossData>();
            foreach(JSONNode boss_data in data) {
				BossData boss = new BossData {
                    hitpoints = boss_data.GetInt(HITPOINTS_KEY),
                    interval = boss_data.GetInt(INTERVAL_KEY),
                    name = boss_data.GetString(NAME_KEY),
                    pattern = boss_data.GetString(PATTERN_KEY),
                    attacks = new List<AttackData>()
                };
                // The boss is added before its attacks are filled; the attack and ammo lists are
                // filled on the same object afterwards.
                bosses.Add(boss);
                foreach(JSONNode attack_data in boss_data.GetCollection(ATTACK_KEY)) {
					AttackData attack = new AttackData {
                        probability = attack_data.GetInt(PROBABILITY_KEY),
                        ammo = new List<AmmoData>()
                    };
                    boss.attacks.Add(attack);
                    foreach(JSONNode ammo_collection in attack_data.GetCollection(AMMO_KEY)) {
                        // Lowercased so that any casing of a name such as Cage matches the table.
                        string type = ammo_collection.GetString(TYPE_KEY).ToLower();
                        // An unmatched name returns a default BossType, so the ammo gets a null
                        // type and the enum's zero value as its layer.
                        BossType bossType = GetBossTypeFromName(type);
						AmmoData ammo = new AmmoData {
                            amount = ammo_collection.GetInt(AMOUNT_KEY),
                            hitpoints = ammo_collection.GetInt(HITPOINTS_KEY),
                            type=bossType.type,
                            layer=bossType.layerId
                        };
                        attack.ammo.Add(ammo);
                    }
                }
            }
        }

        private BossType GetBossTypeFromName(string name)
        {
            for (int i = 0; i < bossTypes.Count; i++)
            {
                BossType type = bossTypes[i];
                if (type.name == name)
                {
                    return type;
                }
            }

            return new BossType();
        }

        /// <summary>
        /// Returns the first boss whose name matches exactly, or null.
        /// </summary>
        public BossData GetBoss(string name) {
            for (int i = 0; i < bosses.Count; i++)
            {
                BossData boss = bosses[i];
                if (boss.name == name)
                {
                    return boss;
                }
            }

            return null;
        }
	}
}
