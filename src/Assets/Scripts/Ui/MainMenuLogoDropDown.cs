/*
 * On start, iTween moves the object from y = dropFrom back to its placed position over dropTime
 * seconds with a bounce.
 */
using UnityEngine;
using System.Collections;

namespace Calnevan.HoroSchool.Ui
{
	public class MainMenuLogoDropDown : MonoBehaviour
	{
		public float dropTime = 0.5f;
		public float dropFrom = 10.0f;
	
		private void Start()
		{
			Hashtable hash = new Hashtable();
			hash.Add("easetype", iTween.EaseType.easeOutBounce);
			hash.Add("y", dropFrom);
			hash.Add("time", dropTime);
			iTween.MoveFrom(gameObject, hash);
		}
	}
}
