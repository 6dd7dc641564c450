/*
 * Bobs the object up and down. Each frame it moves by the sine of a phase angle times moveDelta,
 * and the angle advances moveSpeed degrees per frame.
 */
using UnityEngine;

namespace Calnevan.HoroSchool.Ui
{
	public class MainMenuCloudMove : MonoBehaviour
	{
		public float moveDelta = 0.002f;
		public float moveSpeed = 4.0f;

		private float m_Degree;
		private Vector3 m_MoveVector;

		private void Start()
		{
			m_MoveVector = Vector3.zero;
		}

		private float DegreeToRadian(float angle)
		{
			return Mathf.PI * angle / 180.0f;
		}

		private void Update()
		{
			m_MoveVector.y = Mathf.Sin(DegreeToRadian(m_Degree)) * moveDelta;
			m_Degree += moveSpeed;

			if (m_Degree >= 360.0f)
			{
				m_Degree = 0.0f;
			}
			
			gameObject.transform.Translate(m_MoveVector);
		}
	}
}
