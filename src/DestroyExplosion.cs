/*
 * Destroys its object once its ParticleSystem's duration has elapsed.
 */
using UnityEngine;

public class DestroyExplosion : MonoBehaviour
{
	void Start ()
	{
		float duration = gameObject.GetComponent<ParticleSystem> ().duration;
		Destroy (gameObject, duration);
	}
}
