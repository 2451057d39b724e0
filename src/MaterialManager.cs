/*
 * Chooses a low or normal shader set once, in Awake, from the GPU's shader level. It then
 * configures the material list, rock and star materials, and water objects to match. The choice is
 * also stored in Session.lowlevel and the lowgpu preference.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour {

	/// <summary>
	/// Paired by index with oclusion, which needs at least as many entries; the last entry ends up
	/// configured as rock.
	/// </summary>
	public Material[] materials;
	public Shader shaderLow;
	public Shader shaderNormal;
	public Texture2D[] oclusion;
	public Color[] colors;
	public Color[] disColors;
	public Color rockColor;
	public Texture2D noiseTex;	
	public float dissolveinterp;
	public float dissolve;
	public Texture2D rockAO;
	public Material matStar;
	public Material seaHigh;
	public Material seaLow;
	public Renderer seaRend;
	public Transform waterHigh;
	public Transform waterLow;

    void Awake(){
        
        if(SystemInfo.graphicsShaderLevel <= 30){
            Session.lowlevel = true;
			SetToLowEnd();
        }
        
        else{
            Session.lowlevel = false;
			SetToNormal();
        }
    }

	void SetToNormal(){

		// a and b rise together and wrap after 7, so colors and disColors repeat in cycles of
		// seven; with 9 materials, indices 7 and 8 take entries 0 and 1.
		int a = 0, b = 0;

		for(int i = 0; i < materials.Length; i++){
			
			Material mat = materials[i];
			mat.shader = shaderNormal;
			mat.SetTexture("_MainTex", oclusion[i]);
			mat.SetColor("_Color", colors[b++]);
			mat.SetColor("_DissolveColor", disColors[a++]);
			mat.SetTexture("_DissTexture", noiseTex);
            mat.SetFloat("_Interpolation", dissolveinterp);
            mat.SetFloat("_Distance", dissolve);

            
			if(a == 7){
				a = 0;
				b = 0;
			}
			
        }

		// Replaces whatever the loop assigned to the last material.
		Material matRock = materials[materials.Length-1];
		matRock.shader = shaderNormal;
    	matRock.SetTexture("_MainTex", rockAO);
    	matRock.SetColor("_Color", rockColor);
		matRock.SetColor("_DissolveColor", Color.green);
		matRock.SetTexture("_DissTexture", noiseTex);
    	matRock.SetFloat("_Interpolation", dissolveinterp);
    	matRock.SetFloat("_Distance", dissolve);

		matStar.shader = shaderNormal;
		matStar.SetTexture("_MainTex", null);
		matStar.SetColor("_Color", Color.yellow);
    	matStar.SetColor("_DissolveColor", Color.blue);
    	matStar.SetTexture("_DissTexture", noiseTex);
    	matStar.SetFloat("_Interpolation", dissolveinterp);
    	matStar.SetFloat("_Distance", dissolve);

		// Only the water object matching the chosen tier survives; the other is destroyed.
		waterHigh.gameObject.SetActive(true);
		Destroy(waterLow.gameObject);
		PlayerPrefs.SetInt("lowgpu", 0);
	}

	void SetToLowEnd(){

		int a = 0;

		for(int i = 0; i < materials.Length; i++){
			Material mat = materials[i];
			mat.shader = shaderLow;
			mat.SetTexture("_MainTex", oclusion[i]);
			mat.SetColor("_Color", colors[a++]);

			// Same cycle of seven colors as the normal path, without dissolve settings.
			if(a == 7) a = 0;
		}

		Material matRock = materials[materials.Length-1];
		matRock.shader = shaderLow;
    	matRock.SetTexture("_MainTex", rockAO);
    	matRock.SetColor("_Color", rockColor);

		matStar.shader = shaderLow;
		matStar.SetTexture("_MainTex", null);
		matStar.SetColor("_Color", Color.yellow);

		waterLow.gameObject.SetActive(true);
		Destroy(waterHigh.gameObject);
		PlayerPrefs.SetInt("lowgpu", 1);
	}

}
