/*
 * Two-frame button that shows the texture at vertical offset 0.5 when released and at offset zero
 * when pressed. Both mouse events go on to the base Button after the repaint.
 */
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class StandardButton : Button
	{
		public StandardButton()
		{
		}
		
		private static Vector2 s_Offset = new Vector2(0.00f, 0.5f);
		
		public void Start()
		{
			UpdateMaterial(false);
		}
		
		public override void OnMouseDown()
		{
			UpdateMaterial(true);
			base.OnMouseDown();
		}
		
		public override void OnMouseUp()
		{
			UpdateMaterial(false);
			base.OnMouseUp();
		}
		
		private void UpdateMaterial(bool hit)
		{
			if (hit)
			{
				renderer.material.mainTextureOffset = Vector2.zero;
			}
			else
			{
				renderer.material.mainTextureOffset = s_Offset;
			}
		}
	}
}
