namespace Alsanor.Hex4
{
	/// <summary>
	/// Frame clock: OnFrameUpdate feeds it each frame's delta, the systems read delta and the app
	/// start sets startTime (epoch seconds).
	/// </summary>
	public class TimeTicker : ITimeTicker
	{
		public int startTime { get; set; }

		public float total { get; private set; }

		public float delta { get; private set; }

		public void Update(float deltaTime)
		{
			delta = deltaTime;
			total += deltaTime;
		}
	}
}
