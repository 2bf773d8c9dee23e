/*
 * At Start, if QualitySet.GlobalLevel is below the threshold, this reduces the object by
 * disableMode: deactivating it, hiding its renderer, destroying it or swapping in lowerMaterial.
 */
using UnityEngine;

public class QualitySetDestroy : MonoBehaviour 
{
	public enum QualitySetDisableMode
	{
		ActiveFalse,
		MeshRender,
		Destroy,
		Material
	}
	
	public QualitySetDisableMode disableMode;
	
	
	public Material lowerMaterial;

	/// <summary>
	/// With the default of 2, levels 0 and 1 trigger the reduction.
	/// </summary>
	public int DestroyIfQualityGlobalLevelUnder = 2;
	
	
	private void Start () 
	{
		if(QualitySet.GlobalLevel < DestroyIfQualityGlobalLevelUnder)
		{
			if(disableMode == QualitySetDisableMode.ActiveFalse)
				gameObject.SetActive(false);
			
			if(disableMode ==  QualitySetDisableMode.MeshRender)
				GetComponent<Renderer>().enabled = false;
			
			if(disableMode ==  QualitySetDisableMode.Destroy)
				Destroy(gameObject);		
			
			if(disableMode == QualitySetDisableMode.Material)
				GetComponent<Renderer>().material = lowerMaterial;
		}
	}
}
