/*
 * Rescales every GUITexture's pixelInset by the ratio of the current screen size to a 762×365
 * reference.
 */
using UnityEngine;

public class guiresize : MonoBehaviour
{
  public float defaultw = 1024 ;
  public float defaulth = 768 ;
  public Vector2 oriScale = new Vector2(1024, 768);

  void Start()
  {
    // These replace the field and inspector values, so the reference size is always 762×365.
    defaultw = 762 ;
    defaulth = 365 ;
    oriScale = new Vector2(defaultw, defaulth); 
    GUITexture[] guiTextures;
    Vector2 newScale;
    guiTextures = (GUITexture[])FindObjectsOfType(typeof(GUITexture));
    // A screen 1524 pixels wide gives an x factor of 2, which doubles each inset's x and width.
    newScale.x = Screen.width / defaultw  ;  
    newScale.y = Screen.height / defaulth ;  

    foreach(GUITexture guiTex in guiTextures)
      guiTex.pixelInset = new Rect( guiTex.pixelInset.x*newScale.x, guiTex.pixelInset.y*newScale.y, guiTex.pixelInset.width*newScale.x,guiTex.pixelInset.height*newScale.y);

  }


}
