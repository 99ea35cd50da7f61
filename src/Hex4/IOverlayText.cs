/*
 * Declares a text overlay that holds a hint message type and text, which are set together through
 * Set and handled by Reset.
 */
namespace Alsanor.Hex4
{


	public interface IOverlayText
	{

		HintMessageType type { get; }
		string text { get; }

		void Set(HintMessageType newType, string newText);
		void Reset();

	}

}
