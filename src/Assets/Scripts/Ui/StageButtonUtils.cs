/*
 * Editor helper that draws a sphere and a wire box the size of the renderer while its object is
 * selected. If a StageButton sits on the same object, it also logs a node XML line with the
 * button's IDs and local position on every gizmo pass.
 */
using Calnevan.Utils;
using Calnevan.HoroSchool.Ui;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui
{
	public class StageButtonUtils : MonoBehaviour
	{
		public StageButtonUtils()
		{
		}
		
		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(transform.position, 0.1F);
			if (transform.renderer != null)
					Gizmos.DrawWireCube (transform.position, transform.renderer.bounds.size);
			StageButton stageButton = GetComponent<StageButton>();
			if (stageButton)
			{
				DebugUtils.Log("<node id=\"" + stageButton.NodeID + "\" x=\"" + transform.localPosition.x + "\" y=\"" + transform.localPosition.y + "\" level_id=\"" + stageButton.LevelID + "\"/>");
			}
		}
	}
}
