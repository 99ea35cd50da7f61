using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Debug panel for test gacha rolls: the theme to roll, the points given for a new and for an
	/// already owned item, and how many rolls; its button raises onGacha. The numbers are typed into
	/// its inputs (a value that is not a number reads as 0) or set by code.
	/// </summary>
	public class GachaDebugView : MediatableView, IGachaDebugView
	{
		public event Action onGacha;

		public UIInput themeInput;
		public UIInput newItemPointInput;
		public UIInput oldItemPointInput;
		public UIInput gachaTimesInput;

		private int _themeID;
		private int _newItemPoint;
		private int _oldItemPoint;
		private int _gachaTimes = 1;

		public int themeID
		{
			get { return Read(themeInput, _themeID); }
			set { _themeID = Write(themeInput, value); }
		}

		public int newItemPoint
		{
			get { return Read(newItemPointInput, _newItemPoint); }
			set { _newItemPoint = Write(newItemPointInput, value); }
		}

		public int oldItemPoint
		{
			get { return Read(oldItemPointInput, _oldItemPoint); }
			set { _oldItemPoint = Write(oldItemPointInput, value); }
		}

		public int gachaTimes
		{
			get { return Read(gachaTimesInput, _gachaTimes); }
			set { _gachaTimes = Write(gachaTimesInput, value); }
		}

		public void OnGacha()
		{
			if (onGacha != null)
			{
				onGacha();
			}
		}

		private static int Read(UIInput input, int value)
		{
			if (input == null)
			{
				return value;
			}
			int typed;
			return int.TryParse(input.value, out typed) ? typed : 0;
		}

		private static int Write(UIInput input, int value)
		{
			if (input != null)
			{
				input.value = value.ToString();
			}
			return value;
		}
	}
}
