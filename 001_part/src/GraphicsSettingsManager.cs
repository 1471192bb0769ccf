/*
 * Applies the graphics options stored on links.settingsManager to the camera effects, lights,
 * Unity quality settings and tile materials. Each Set..._allow setter stores the requested value
 * first. Only when _applyEffect is true does it then turn the value off for old-graphic mode or
 * for some GUI modes, and apply it. ApplyEffects re-runs all four setters with their stored
 * values. SetOldGraphic sets the old-graphic flag before calling ApplyEffects so those overrides
 * take effect, then swaps in the old tile materials.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GraphicsSettingsManager : MonoBehaviour {
	
	
	public Links links;

	public bool intervalsAsTexture;
	public bool itemsAsTexture;
	public NormalMapsLoadingMode normalsLoadingMode;
	public bool allowCombineTiles;
	public bool alphaBorderForTiles;
	
	
	
	
	
	public void SetOldGraphic()
	{
		links.general.isOldGraphic = true;
		ApplyEffects();
		SetOldTilesMaterial();
	}
	
	
	
	
	public void SetOldTilesMaterial()
	{
		// WebGL gets the _02 material and other platforms the _01 one; the same material then
		// fills all four tile slots.
		Material material = links.general.isWebGL ? links.layouter.tileMaterial_oldGraphic_02 : links.layouter.tileMaterial_oldGraphic_01;
		links.layouter.tileMaterial_gloss = material;
		links.layouter.tileMaterial_gloss_floor = material;
		links.layouter.tileMaterial_mat = material;
		links.layouter.tileMaterial_mat_floor = material;

		// Static field, so this is shared by every Layouter.
		Layouter.tileMaterial_mainTexture_name = "_MainTex";
	}
	
	
	
	
	public void ApplyEffects()
	{
		SetPostEffects_allow(links.settingsManager.postEffects_allow, true);
		SetShadows_allow(links.settingsManager.shadows_allow, true);
		SetAntiAliasing_allow(links.settingsManager.antiAliasing_allow, true);
		SetPixelLights_allow(links.settingsManager.pixelLights_allow, true);
	}
	
	
	
	
	public void SetPostEffects_allow(bool _value, bool _applyEffect)
	{
		// Storing before any override keeps the user's choice, so a later ApplyEffects call can
		// restore it once the overriding mode no longer holds.
		links.settingsManager.postEffects_allow = _value;
		
		if (_applyEffect) {
			if (links.general.isOldGraphic) _value = false;
			if (links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Online) {
				_value = false;
			}

			_value = false;
			
			links.cameraManager.camera_in.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = _value;
		}
	}
	
	
	
	
	public void SetShadows_allow(bool _value, bool _applyEffect)
	{
		links.settingsManager.shadows_allow = _value;
		
		if (_applyEffect) {
			if (links.general.isOldGraphic) _value = false;

			_value = false;

			if (_value == true) {
				foreach (Light light in links.cameraManager.lightsWithShadows) {
					light.shadows = LightShadows.Soft;
				}
			} else {
				foreach (Light light in links.cameraManager.lightsWithShadows) {
					light.shadows = LightShadows.None;
				}
			}
		}
	}
	
	
	
	
	public void SetAntiAliasing_allow(bool _value, bool _applyEffect)
	{
		links.settingsManager.antiAliasing_allow = _value;
		
		if (_applyEffect) {
			if (links.general.isOldGraphic) _value = false;
			if (links.guiManager.guiMode == GUIMode.Mobile) {
				_value = false;
			}
			
			// On means 2 samples; 0 turns multisampling off.
			if (_value == true) QualitySettings.antiAliasing = 2;
			else QualitySettings.antiAliasing = 0;
		}
	}
	
	
	
	
	public void SetPixelLights_allow(bool _value, bool _applyEffect)
	{
		links.settingsManager.pixelLights_allow = _value;
		
		if (_applyEffect) {
			if (links.general.isOldGraphic) _value = false;
			
			if (_value == true) QualitySettings.pixelLightCount = 4;
			else QualitySettings.pixelLightCount = 0;
		}
	}
}
