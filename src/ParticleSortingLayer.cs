/*
 * Puts this particle system on the Foreground sorting layer, order 2.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		particleSystem.renderer.sortingLayerName = "Foreground";
		particleSystem.renderer.sortingOrder = 2;
	}
}
