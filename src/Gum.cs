/*
 * Marks a gum object and links it to its tooth.
 */
using UnityEngine;

public class Gum : MonoBehaviour
{
	[field: SerializeField]
	public Tooth AttachedTooth { get; private set; }
}
