/*
 * Plain serializable holder of radar settings, with a default radar distance of 30 and texture
 * sizes of 256 and 20.
 */
using UnityEngine;

[System.Serializable]
public class radarParameter{
		public int distScale;
		public int radarDist=30;  
		public Vector2 mapCenter=new Vector2(0,0);
		public Vector2 mapTexture=new Vector2(256,256);
		public Vector2 enemyCenter=new Vector2(0,0);
		public Vector2 enemyTexture=new Vector2(20,20);    
}
