namespace Alsanor.Hex4
{
	/// <summary>
	/// One layer of an avatar animation: the animation clip, its drawing layer, the avatar item it
	/// shows (AvatarAnimation.BODY_ITEM_ID for the body) and its frames per second.
	/// </summary>
	public class AnimationLayer : IAnimationLayer
	{
		public string animationName { get; set; }

		public int layer { get; set; }

		public int item_id { get; set; }

		public int fpaps { get; set; }
	}
}
