/*
 * Pairs an item ID with a name, both fixed at construction; ItemDefinition creates these and
 * indexes them by ID.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public class Item 
    {
        private int m_ID;
        private string m_Name;

        public Item(int id, string name)
        {
            m_ID = id;
            m_Name = name;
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

    }
}
