/*
 * Component holding an audio id and a float delay for a sound.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class PlaySound : Hex4Component
	{
		public PlaySound() : base() {}
        public AudioId audioId { get; set; }
        public float delay { get; set; }
	}
}
