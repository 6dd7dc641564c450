/*
 * Scene director that adds no members of its own and overrides SceneOnAwake with an empty body.
 */
using UnityEngine;
using Calnevan.Events;

namespace Calnevan.HoroSchool.View
{    
    public class InitSceneDirector : SceneDirector
    {
        public InitSceneDirector() : base()
        {
            
        }
                
        override protected void SceneOnAwake() 
        {
        }
    }
}
