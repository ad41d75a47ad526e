/*
 * An empty MonoBehaviour that adds no fields and no behaviour.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour {
}
