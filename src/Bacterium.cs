/*
 * An empty MonoBehaviour that declares no fields or behavior.
 */
using UnityEngine;

public class Bacterium : MonoBehaviour
{
}
