/*
 * A named map holding its nodes keyed by node ID, each node carrying a position and the ID of the
 * level it leads to. Adding a node under an existing ID replaces the old node, and GetMapNode
 * returns null for an unknown ID.
 */
using System.Collections.Generic;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class Map
    {
        private int m_ID;
        private string m_Name;

        private Dictionary<int, MapNode> m_MapNodeTable;

        public Map(int id, string name)
        {
            m_ID = id;
            m_Name = name;
            m_MapNodeTable = new Dictionary<int, MapNode>();
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// The node ID is only the table key; MapNode itself does not store it.
        /// </summary>
        public MapNode AddMapNode(int nodeID, float x, float y, int levelID)
        {
            MapNode newNode = new MapNode(x, y, levelID);
            m_MapNodeTable[nodeID] = newNode;
            return newNode;
        }
       
        /// <summary>
        /// The node's level ID stays 0 through MapNode's two-argument constructor.
        /// </summary>
        public MapNode AddMapNode(int nodeID, float x, float y)
        {
            MapNode newNode = new MapNode(x, y);
            m_MapNodeTable[nodeID] = newNode;
            return newNode;
        }

        public int NumberOfNodes
        {
            get
            {
                return m_MapNodeTable.Count;
            }
        }

        public MapNode GetMapNode(int nodeID)
        {
            MapNode node = null;
            return m_MapNodeTable.TryGetValue(nodeID, out node) ? node : null; 
        }
    }
}
