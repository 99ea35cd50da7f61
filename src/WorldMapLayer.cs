/*
 * Records the layer's local position on Awake so that Reset can later move it back there.
 */
using UnityEngine;

public class WorldMapLayer : MonoBehaviour
{
	[SerializeField]
	public float offset_x;

	[HideInInspector]
	public Vector3 initPostion;

	private void Awake()
	{
		this.initPostion = base.transform.localPosition;
	}

	public void Reset()
	{
		base.transform.localPosition = this.initPostion;
	}
}
