/*
 * Time counter fed by Update(deltaTime), exposing total and delta as read-only floats beside a
 * settable int startTime.
 */
namespace Alsanor.Hex4
{
	public interface ITimeTicker
	{
		int startTime { get; set; }
		float total { get; }
		float delta { get; }
		void Update (float deltaTime);
	}
}
