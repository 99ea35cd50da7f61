/*
 * A MonoBehaviour whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class WorldMapEditing : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
