using UnityEngine;

namespace Calnevan.HoroSchool.Ui {
	// Put this script on a GameObject to show its position and the bounds of its own renderer.

	public class DebugBounds : MonoBehaviour
	{	
		public bool _bIsSelected = true;

		/// <summary>
		/// While _bIsSelected is true, the gizmos draw at all times, not only when the object is
		/// selected.
		/// </summary>
		void OnDrawGizmos()
		{
			if (_bIsSelected) OnDrawGizmosSelected();
		}
		
		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.red;

			Gizmos.DrawSphere(transform.position, 0.1f);

			// The cube uses the renderer's bounds size but is centred on the transform position.
			if (transform.renderer != null)
			  Gizmos.DrawWireCube(transform.position, transform.renderer.bounds.size);
		}
	}
}
