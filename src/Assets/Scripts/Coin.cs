/*
 * Describes one purchasable coin product by ID, store product ID, name, title and price, all
 * read-only after construction.
 */
using System.Collections.Generic;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class Coin
    {
        private int m_ID;
        private string m_ProductID;
        private string m_Name;
        private string m_Title;
        /// <summary>
        /// Price is a float here, while ItemDefinition stores catalog prices as double.
        /// </summary>
        private float m_Price;

        /// <summary>
        /// Each Coin owns its own table of further Coin entries, filled only through AddCoin.
        /// </summary>
        private Dictionary<int, Coin>  m_CoinTable;

        public Coin(int id, string productID,string name, string title, float price)
        {
            m_ID = id;
            m_ProductID = productID;
            m_Name = name;
            m_Title = title;
            m_Price = price;
            m_CoinTable = new Dictionary<int, Coin>();
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public string ProductID
        {
            get
            {
                return m_ProductID;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public string Title
        {
            get
            {
                return m_Title;
            }
        }

        public float Price
        {
            get
            {
                return m_Price;
            }
        }

        /// <summary>
        /// Builds a new Coin with its own empty table, stores it in this instance's table under id,
        /// replacing any earlier entry with that id, and returns it.
        /// </summary>
        public Coin AddCoin(int id, string productID, string name, string title, float price)
        {
            Coin newCoin = new Coin(id, productID, name, title, price);
            m_CoinTable[id] = newCoin;
            return newCoin;
        }
    }
}
