/*
 * Declares a new puzzle popup that shows a picture by id, sets its buttons with a oneBt flag, and
 * raises cancel and confirm events.
 */
using System;

namespace Alsanor.Hex4
{
	public interface IGetNewPuzzleView : IWireableView
	{
		event Action onCancel;
		event Action onConfirm;

		void SetNewPic(int picId);
		void SetButtonType(bool oneBt);
	}
}
