/*
 * Keeps a two-state option switch and its visuals in step: Init sets the starting state without
 * raising onToggle, and SwitchtToggle flips it, redraws, then notifies subscribers with the new
 * value.
 */
using UnityEngine;
using System;

namespace Alsanor.Hex4{
	public class OptionButtonView : MonoBehaviour {
		public UISprite toggle;
		public GameObject toggleOn;
		public GameObject toggleOff;
		public int toggleX = 57;
		
		private bool _isOn;
		
		public event Action<bool> onToggle = delegate{};

		public void Init(bool state, string option, string left, string right, Action<bool> toggle)
		{			
			_isOn = state;
			if(toggle != null)
				onToggle += toggle;
			
			SetToggle();
		}

        public void SwitchtToggle()
        {
            _isOn = !_isOn;
            SetToggle();
            onToggle(_isOn);
        }

        private void SetToggle()
		{
			// Each visual reference is optional; null ones are skipped.
			if(toggle != null)
			{
				toggle.spriteName = !_isOn? "common_OFF_botton": "common_ON_botton";
			}
			
			if(toggleOn != null)
			{
				toggleOn.SetActive(_isOn);
			}
			
			if(toggleOff != null)
			{
				toggleOff.SetActive(!_isOn);
			}
		}
	}
}
