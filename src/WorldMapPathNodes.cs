/*
 * Empty marker component that WorldMapPath_New looks up to find its container of level
 * placeholders.
 */
using UnityEngine;

public class WorldMapPathNodes : MonoBehaviour
{
}
