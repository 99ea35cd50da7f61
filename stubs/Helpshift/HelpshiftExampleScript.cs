// Stand-in for the Helpshift SDK's sample script (HelpshiftExampleScript), which the game keeps on
// the scene object tagged "Helpshift" to open the in-app FAQ and support chat. There is no support
// service here: the script only keeps what it was asked for (the user id it was started with and
// the last screen requested) so that the start or a test can read it back, and logs the screen.
using UnityEngine;

public class HelpshiftExampleScript : MonoBehaviour
{
	public string userIdentifier { get; private set; }

	// "FAQs" or "Conversation" once one was asked for; null before.
	public string lastShown { get; private set; }

	public void _Start(string identifier)
	{
		userIdentifier = identifier;
	}

	public void onShowFAQsClick()
	{
		lastShown = "FAQs";
		Debug.Log("HELPSHIFT : FAQs for " + userIdentifier);
	}

	public void onShowConversationClick()
	{
		lastShown = "Conversation";
		Debug.Log("HELPSHIFT : Conversation for " + userIdentifier);
	}
}
