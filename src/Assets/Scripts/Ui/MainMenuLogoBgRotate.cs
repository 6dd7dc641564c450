/*
 * Spins the object about its local z axis by rotateSpeed degrees each physics step.
 */
using UnityEngine;

namespace Calnevan.HoroSchool.Ui
{
	public class MainMenuLogoBgRotate : MonoBehaviour
	{
		public float rotateSpeed = 0.5f;
	
		private void FixedUpdate()
		{
			transform.Rotate(Vector3.forward, rotateSpeed);
		}
	}
}
