/*
 * Spins the object every frame by the X, Y and Z weights times rotatespeed, in degrees per second;
 * X = 1 with the default speed turns 50 degrees per second.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RotateObject : MonoBehaviour {
	
	public float rotatespeed = 50.0f;
	public float X;
	public float Y;
	public float Z;

	public void Update()
	{
		float xxA = X * Time.deltaTime * rotatespeed;
		float yyA = Y * Time.deltaTime * rotatespeed;
		float zzA = Z * Time.deltaTime * rotatespeed;
		transform.Rotate(xxA, yyA, zzA);
	}
}
