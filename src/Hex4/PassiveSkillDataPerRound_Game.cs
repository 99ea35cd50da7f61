using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
    /// <summary>
    /// The game side of the passive skills (buffs) the player took into the level
    /// (IPassiveSkillDataPerRound.passiveSkillID, looked up in the buff config). The app side
    /// (PassiveSkillDataPerRound and the start animation) applies the round buffs: moves, score,
    /// charge, boss damage at the start and boosts. This model applies the buffs that react to
    /// the play, from the hooks the systems and commands call:
    /// - COLOR_ADD_SCORE, BOMB_ADD_SCORE, COMPANION_ADD_SCORE raise a scored normal gem, special
    ///   or companion-made item by param_1 percent (UpdateNormalScore); BLOCK_ADD_SCORE a layered
    ///   obstacle (UpdateLayerScore).
    /// - COLOR_CHARGE, BLOCK_CHARGE, BOMB_CHARGE, BOSS_HIT_CHARGE charge the companion by param_1
    ///   percent of one gem for each removed gem, hit obstacle, fired special or boss hit.
    /// - FREEZE_MOVE_AT_START (the first param_1 moves), FREEZE_MOVE_BY_COMBO (a move with at least
    ///   param_1 combos), FREEZE_MOVE_BY_COLOR (a combo of colour param_1), FREEZE_MOVE_BY_BLOCK (at
    ///   least param_1 obstacles hit) and FREEZE_MOVE_BY_COMPANION_SKILL (the companion was used)
    ///   give the move back (FreezeMove, once the move is counted).
    /// - InitGame places the INIT_BOMB items on the board.
    /// The per-move record starts over with ResetAtCombo. Buff types not listed here have no game
    /// effect.
    /// </summary>
    public class PassiveSkillDataPerRound_Game : IPassiveSkillDataPerRound_Game
    {
        private const float BASE = 100f;

        [Inject]
        public IPassiveSkillDataPerRound passiveSkillData { get; set; }

        [Inject]
        public IBuffDic buffDic { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public InitItemSignal initItem { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        private readonly List<IBuff> _buffs = new List<IBuff>();
        private readonly HashSet<ColorId> _comboColors = new HashSet<ColorId>();
        private int _freeMovesAtStart;
        private int _combos;
        private int _blocksHit;
        private bool _companionUsed;

        public void InitPassiveSkills()
        {
            _buffs.Clear();
            _freeMovesAtStart = 0;
            foreach (int id in passiveSkillData.passiveSkillID)
            {
                IBuff buff = buffDic.getBuffById(id);
                if (buff == null)
                {
                    continue;
                }
                _buffs.Add(buff);
                if ((BuffTypeID)buff.buff_type == BuffTypeID.FREEZE_MOVE_AT_START)
                {
                    _freeMovesAtStart += buff.param_1;
                }
            }
            ResetAtCombo();
        }

        public void InitGame()
        {
            passiveSkillData.InitBaord(board, initItem);
        }

        public void FreezeMove(IRound round, IRoundStats roundStats)
        {
            bool freeze = false;
            if (_freeMovesAtStart > 0)
            {
                _freeMovesAtStart--;
                freeze = true;
            }
            foreach (IBuff buff in _buffs)
            {
                switch ((BuffTypeID)buff.buff_type)
                {
                    case BuffTypeID.FREEZE_MOVE_BY_COMBO:
                        freeze |= _combos > 0 && _combos >= buff.param_1;
                        break;
                    case BuffTypeID.FREEZE_MOVE_BY_COLOR:
                        freeze |= _comboColors.Contains((ColorId)buff.param_1);
                        break;
                    case BuffTypeID.FREEZE_MOVE_BY_BLOCK:
                        freeze |= _blocksHit > 0 && _blocksHit >= buff.param_1;
                        break;
                    case BuffTypeID.FREEZE_MOVE_BY_COMPANION_SKILL:
                        freeze |= _companionUsed;
                        break;
                }
            }
            if (freeze)
            {
                if (round.moves > 0)
                {
                    round.moves--;
                }
                if (roundStats != null && roundStats.moves > 0)
                {
                    roundStats.moves--;
                }
            }
            _companionUsed = false;
        }

        public void FreezeMoveByCompanion()
        {
            _companionUsed = true;
        }

        public void ResetAtCombo()
        {
            _combos = 0;
            _blocksHit = 0;
            _comboColors.Clear();
        }

        public void UpdateNormalScore(Entity item)
        {
            float percent = 0f;
            if (item.HasComponent(CId.ItemColor) && IsType(item, ItemTypeId.Normal))
            {
                percent += Sum(BuffTypeID.COLOR_ADD_SCORE);
            }
            if (item.HasComponent(CId.Activatable))
            {
                percent += Sum(BuffTypeID.BOMB_ADD_SCORE);
            }
            if (item.HasComponent(CId.Companion_Skill_Add))
            {
                percent += Sum(BuffTypeID.COMPANION_ADD_SCORE);
            }
            RaiseScore(item, percent);
        }

        public void UpdateLayerScore(Entity item)
        {
            if (item.HasComponent(CId.LayerScoring))
            {
                RaiseScore(item, Sum(BuffTypeID.BLOCK_ADD_SCORE));
            }
        }

        /// <summary>Called after a hit was resolved on the item.</summary>
        public void UpdateItemComponent(Entity item, List<int> affectedIndices = null)
        {
            if (item.HasComponent(CId.LayerScoring))
            {
                _blocksHit++;
                Charge(Sum(BuffTypeID.BLOCK_CHARGE));
            }
            Hitpoints hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
            bool removed = hitpoints == null || hitpoints.amount <= 0;
            if (removed && item.HasComponent(CId.ItemColor) && IsType(item, ItemTypeId.Normal))
            {
                Charge(Sum(BuffTypeID.COLOR_CHARGE));
            }
        }

        public void UpdateCombo(Combo combo)
        {
            _combos++;
            if (combo != null)
            {
                _comboColors.Add(combo.color);
            }
        }

        /// <summary>The first combo of a move counts like any other.</summary>
        public void UpdateFirstCombo(Combo combo)
        {
            UpdateCombo(combo);
        }

        public void UpdateBoss(IBoss boss, ItemEvents.Event itemEvent, IObjectives objectives, int damage)
        {
            if (damage > 0)
            {
                Charge(Sum(BuffTypeID.BOSS_HIT_CHARGE));
            }
        }

        /// <summary>A special fired.</summary>
        public void UpdateBombFlag()
        {
            Charge(Sum(BuffTypeID.BOMB_CHARGE));
        }

        /// <summary>A companion-made special fired, or the companion was used.</summary>
        public void UpdateCompanionFlag()
        {
            _companionUsed = true;
        }

        public void UpdateCompanionFlagSp()
        {
            _companionUsed = true;
        }

        private float Sum(BuffTypeID type)
        {
            float sum = 0f;
            foreach (IBuff buff in _buffs)
            {
                if ((BuffTypeID)buff.buff_type == type)
                {
                    sum += buff.param_1;
                }
            }
            return sum;
        }

        private void RaiseScore(Entity item, float percent)
        {
            ScoringValue value = item.GetComponent<ScoringValue>(CId.ScoringValue);
            if (value != null && percent > 0f)
            {
                value.amount += (int)(value.amount * percent / BASE);
            }
        }

        private void Charge(float percentOfOneGem)
        {
            if (percentOfOneGem > 0f && companion.ShouldCharge())
            {
                companion.Charge(percentOfOneGem / BASE);
            }
        }

        private static bool IsType(Entity item, ItemTypeId type)
        {
            ItemType itemType = item.GetComponent<ItemType>(CId.ItemType);
            return itemType != null && itemType.id == type;
        }
    }
}
