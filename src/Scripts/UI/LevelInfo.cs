/*
 * Stacks up to four friend objects on a level marker and fans them out briefly when a friend is
 * clicked. The first friend is parented to this object and each later one to the first, so the
 * rest move with it. A click while collapsed tweens every friend to an entry of a shared offset
 * table and schedules callLater three seconds later, which tweens them back to the local positions
 * recorded when they were added. m_Expanded blocks a second fan-out until callLater has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnevan.Events;
using Calnevan.Ui;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui {
	public class LevelInfo : MonoBehaviour {
		public const int LEVEL_MAX_FRIENDS_DISPLAY_COUNT = 4;
		/// <summary>
		/// Shared by all instances and built lazily once; index i gives the iTween MoveTo arguments
		/// for friend i.
		/// </summary>
		private static List<Hashtable> s_MoveEffectTable;
		
		private List<GameObject> m_FriendsGameObjectList;
		/// <summary>
		/// Parallel to m_FriendsGameObjectList: entry i is friend i's local position right after it
		/// was placed.
		/// </summary>
		private List<Vector3> m_OriginalPosition;
		
		private bool m_Expanded;
		
		
		public void Awake(){
			m_FriendsGameObjectList = new List<GameObject>();
			m_OriginalPosition = new List<Vector3>();
		}
		
		private void initEffectTable(){
			if(s_MoveEffectTable == null){
				s_MoveEffectTable = new List<Hashtable>();
				// Index 0 is an empty table, so the first friend gets no target position and stays
				// where it is in x and y.
				Hashtable placeholder1 = new Hashtable();

				Hashtable param1 = new Hashtable();
				param1.Add("x",0f);
				param1.Add("y",1.1f);
				param1.Add("time",1F);
				param1.Add("islocal",true);
				
				Hashtable param2 = new Hashtable();
				param2.Add("x",1.1f);
				param2.Add("y",0f);
				param2.Add("time",1);
				param2.Add("islocal",true);
				
				Hashtable param3 = new Hashtable();
				param3.Add("x",1.1f);
				param3.Add("y",1.1f);
				param3.Add("time",1);
				param3.Add("islocal",true);
				
				s_MoveEffectTable.Add(placeholder1);
				s_MoveEffectTable.Add(param1);
				s_MoveEffectTable.Add(param2);
				s_MoveEffectTable.Add(param3);
			}
		}
		
		/// <summary>
		/// Objects beyond the fourth are ignored entirely, so no click handler is attached and no
		/// position is recorded for them.
		/// </summary>
		public void AddFriendsGameObject(GameObject go){
			if(m_FriendsGameObjectList.Count<LEVEL_MAX_FRIENDS_DISPLAY_COUNT){
				Button border = go.transform.Find("border").GetComponent<Button>();
				if(border!=null){
					border.OnClickEvent 			+= friendBoxClickHandler;
				}
				
				if(m_FriendsGameObjectList.Count==0){
					go.transform.parent = gameObject.transform;
					go.transform.position = gameObject.transform.position;
					// Translate works in the object's own space: the first friend moves 0.75 up
					// and 1 toward the camera from the marker's position.
					go.transform.Translate(new Vector3(0,0.75f,-1));
				}else{
					// Count + 1, so the second friend gets index 2 and local position (0.06, 0.06,
					// 0.04) under the first friend.
					int index = m_FriendsGameObjectList.Count+1;
					go.transform.parent = m_FriendsGameObjectList[0].transform;
					go.transform.localPosition = new Vector3(index*0.03f,index*0.03f,index*0.02f);
				}
				
				m_OriginalPosition.Add(go.transform.localPosition);
				m_FriendsGameObjectList.Add(go);
			}
		}
		
		private void friendBoxClickHandler(MonoBehaviour sender, EventArgs args){
			if(!m_Expanded){
				for(int i=0;i<m_FriendsGameObjectList.Count;i++){
					GameObject go = m_FriendsGameObjectList[i];
					if(go!=null){
						initEffectTable();
						// The first friend moves 1 further toward the camera while expanded;
						// callLater undoes this with +1 on z.
						if(i==0){
							go.transform.Translate(new Vector3(0,0,-1));
						}
						iTween.MoveTo(go,s_MoveEffectTable[i]);
					}
				}
				// Invoke calls callLater by name after 3 seconds, and the flag keeps further
				// clicks from fanning out again until then.
				Invoke("callLater",3);
				m_Expanded =true;
			}
		}

		public void callLater(){
			for(int i=0;i<m_FriendsGameObjectList.Count;i++){
				Vector3 originalPosition = m_OriginalPosition[i];
				GameObject go = m_FriendsGameObjectList[i];
				if(go!=null){
					if(i==0){
						go.transform.Translate(new Vector3(0,0,1));
					}
					// Only x and y are tweened back; z keeps whatever the Translate calls left it.
					Hashtable moveBackParam = new Hashtable();
					moveBackParam.Add("x",originalPosition.x);
					moveBackParam.Add("y",originalPosition.y);
					moveBackParam.Add("time",1);
					moveBackParam.Add("islocal",true);
					iTween.MoveTo(go,moveBackParam);
				}
			}
			m_Expanded = false;
		}
		
		
		public int FriendsGameObjectCount{
			get { return m_FriendsGameObjectList.Count; }
		}
		
	}
}
