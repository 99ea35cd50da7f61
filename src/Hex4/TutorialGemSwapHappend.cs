/*
 * Command that fades each item on the board's tutorial layer to alpha 0 over 0.3 and ensures an
 * UpdateOpacity flag on it.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class TutorialGemSwapHappend : Command
	{
		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			TweenCoverOpacity();
		}

		private void TweenCoverOpacity()
		{
			for(int i = 0; i < board.count; i ++)
			{
				var coverItem = board.GetItemAt(LayerId.Tutorial, i);
				// Cells with no tutorial item are skipped.
				if(coverItem != null)  
				{
					var opacity = coverItem.AddComponent<Opacity>( CId.Opacity );
					opacity.alpha = 0f;
					opacity.tweenTime =  0.3f;
					coverItem.EnsureComponent( CId.UpdateOpacity );
				}
			}
		}
	}
}
