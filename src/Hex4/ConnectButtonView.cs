using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The social connect button: its label, whether it takes taps (isActive), whether it is shown
	/// (isVisible). A button set up with allowLogout logs the player out once connected; without
	/// it a connected player no longer needs the button.
	/// </summary>
	public class ConnectButtonView : MediatableView, IConnectButtonView
	{
		public event Action onClick;

		public UIButton button;
		public UILabel label;
		public bool allowLogout;

		private string _loginButtonText = string.Empty;
		private bool _isActive = true;
		private bool _isVisible = true;

		public string loginButtonText
		{
			set
			{
				_loginButtonText = value ?? string.Empty;
				Refresh();
			}
		}

		public bool isActive
		{
			set
			{
				_isActive = value;
				Refresh();
			}
		}

		public bool isVisible
		{
			set
			{
				_isVisible = value;
				Refresh();
			}
		}

		public bool canLogout
		{
			get { return allowLogout; }
		}

		public void Refresh()
		{
			if (label != null)
			{
				label.text = _loginButtonText;
			}
			if (button != null)
			{
				button.isEnabled = _isActive;
			}
			gameObject.SetActive(_isVisible);
		}

		public void OnClick()
		{
			if (_isActive && onClick != null)
			{
				onClick();
			}
		}
	}
}
