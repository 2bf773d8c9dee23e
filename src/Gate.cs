/*
 * Passes the current gate step when a collider named FuseCollider, whose parent holds an Aircraft,
 * enters this gate and that step targets this object.
 */
using UnityEngine;

public class Gate : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		if (Master.GameState==eGameState.PLAYING && !Master.Paused && other.name=="FuseCollider" && other.gameObject.transform.parent!=null && other.gameObject.transform.parent.GetComponent<Aircraft>()!=null) 
		{
			LevelStep_Gate lsp = Level.ActiveLevel.CurrentStep as LevelStep_Gate;

			if (lsp!=null && gameObject == lsp.TargetGO)
			{
				lsp.Pass();
			}
		}
	}
}
