/*
 * Holds the state of one boost action: the active boost type, the board indices picked so far, and
 * a per-type BoostInfo with the signals and the number of selections needed. Activate sets the
 * type, clears the selection and dispatches that type's activation signal. HandleInput and
 * AcceptAction only forward to the current type's signals. AddInput, RemoveInput and Reset change
 * the selection list and then raise onSelectionChange. Every call that reaches currentInfo needs
 * info to be assigned and to hold an entry for the current type.
 */
using Entitas;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Alsanor.Hex4
{
    public class Boost : IBoost
    {
        public event Action onSelectionChange
        {
            // The add and remove accessors are synchronized, so subscribing and unsubscribing from
            // several threads do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onSelectionChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onSelectionChange -= value; }
        }

        public IDictionary<BoostType, BoostInfo> info { private get; set; }

        /// <summary>
        /// Hands out an enumerator over the live list, so it must not be advanced across calls that
        /// change the selection.
        /// </summary>
        public IEnumerator<int> selectedIndices { get { return _selectedIndices.GetEnumerator(); } }

        public Entity item { get; set; }

        public BoostType type { get { return _currentType; } }

        /// <summary>
        /// Starts as an empty delegate, so the field is never null and raising it needs no null
        /// check even after every handler is removed.
        /// </summary>
        private Action _onSelectionChange = delegate { };
        private IList<int> _selectedIndices = new List<int>();
        private BoostType _currentType = BoostType.None;

        public Boost() { }

        public void Activate(BoostType type)
        {
            // The type is set before Reset because Reset raises onSelectionChange, and listeners
            // then see the new type and its info.
            _currentType = type;
            Reset();
            currentInfo.handleActivation.Dispatch();
        }

        public void HandleInput(int index)
        {
            currentInfo.handleInput.Dispatch(index);
        }

        /// <summary>
        /// Duplicates are kept, so the same index added twice counts twice toward
        /// requiredSelections.
        /// </summary>
        public void AddInput(int index)
        {
            _selectedIndices.Add(index);
            _onSelectionChange();
        }

        public void RemoveInput(int index)
        {
            // List.Remove drops only the first match and does nothing when the index is absent,
            // but the change event is still raised.
            _selectedIndices.Remove(index);
            _onSelectionChange();
        }

        public void AcceptAction()
        {
            currentInfo.acceptAction.Dispatch();
        }

        /// <summary>
        /// Looks up by position in the order of selection, not by board index, and returns -1 when
        /// fewer than index + 1 selections exist.
        /// </summary>
        public int GetSelectionAt(int index)
        {
            if (_selectedIndices.Count > index)
            {
                return _selectedIndices[index];
            }
            return -1;
        }

        public bool IsSelected(int index)
        {
            return _selectedIndices.Contains(index);
        }

        /// <summary>
        /// True once the count reaches the type's threshold; for example, with requiredSelections
        /// 2, the second AddInput makes it true.
        /// </summary>
        public bool isInputComplete
        {
            get
            {
                return _selectedIndices.Count >= currentInfo.requiredSelections;
            }
        }

        public void Reset()
        {
            _selectedIndices.Clear();
            _onSelectionChange();
        }

        public BoostInfo currentInfo
        {
            // Throws KeyNotFoundException when info has no entry for the current type, including
            // the initial None.
            get { return info[_currentType]; }
        }

        public ColorId currentColor { get; set; }
    }

    public class BoostInfo
    {
        public int requiredSelections { get; set; }
        public Signal handleActivation { get; set; }
        public Signal<int> handleInput { get; set; }
        public Signal acceptAction { get; set; }
    }
}
