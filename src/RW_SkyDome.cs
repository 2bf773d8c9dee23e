/*
 * Registers itself as the static instance, disables the reflection probe and lowers sky quality
 * below global quality 2, and re-renders the probe on request.
 */
using UnityEngine;

public class RW_SkyDome : MonoBehaviour {

	public ReflectionProbe probe;
	public TOD_Sky tod_Sky;

	public static RW_SkyDome instance;
	void Awake() {
		instance = this;
		if (QualitySet.GlobalLevel < 2) {
			probe.gameObject.SetActive(false);
			tod_Sky.CloudQuality = TOD_CloudQualityType.Fastest;
			tod_Sky.MeshQuality = TOD_MeshQualityType.Low;
		}
	}

	public void refreshSkyboxCube() {
		// Skipped when Awake disabled the probe.
		if (probe.gameObject.activeSelf) {
			Debug.Log("UPDATE PROBE");
			probe.RenderProbe();
		}
	}
}
