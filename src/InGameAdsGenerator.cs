/*
 * Picks one of three advertising textures from Resources at start and puts it on the first
 * material of this object's MeshRenderer.
 */
using UnityEngine;

public class InGameAdsGenerator : MonoBehaviour {

   private Texture2D[] AdTextures;
    // Use this for initialization
    void Start () {
        AssignAdTextures();
	}
	
    void AssignAdTextures()
    {
        AdTextures = new Texture2D[3];
        AdTextures[0] = Resources.Load("InGameAdsGen/M_1024x512_AdvertisingTexture03_LM_Ad_01") as Texture2D;
        AdTextures[1] = Resources.Load("InGameAdsGen/M_1024x512_AdvertisingTexture03_LM_Ad_02") as Texture2D;
        AdTextures[2] = Resources.Load("InGameAdsGen/M_1024x512_AdvertisingTexture03_LM_Ad_03") as Texture2D;
        ApplyRandomTexture();
    }

    void ApplyRandomTexture()
    {
        // Truncating a float in 0 to 2.9 gives index 0, 1 or 2; for example 2.7 becomes 2.
        int ran = (int)Random.Range(0f, 2.9f);
        transform.GetComponent<MeshRenderer>().materials[0].mainTexture = AdTextures[ran];

    }
}
