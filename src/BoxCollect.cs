/*
 * Counts boxes the character controller bumps into: each box-tagged object hit is notified,
 * destroyed and added to the static GetCount, which Start resets.
 */
using System;
using UnityEngine;


	[Serializable]
	public class BoxCollect : MonoBehaviour
	{
		[NonSerialized]
		public static int GetCount;
		
		public  AudioClip CollectSound;
		
		
		public  virtual void  Start ()
		{
			GetCount = 0;
		}
		
		
		public  virtual void  OnControllerColliderHit ( ControllerColliderHit hit )
		{
			if (hit.gameObject.tag == "box") {
				hit.gameObject.SendMessage ("deadReceiver", SendMessageOptions.DontRequireReceiver);
				Destroy (hit.gameObject);
				// Destroy takes effect only at frame end, so the retag stops one box being counted
				// twice.
				hit.gameObject.tag = "Finish";
				GetCount++;
				if (CollectSound) AudioSource.PlayClipAtPoint (CollectSound, hit.transform.position);
			}
		}
	}
