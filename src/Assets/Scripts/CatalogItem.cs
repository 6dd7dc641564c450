/*
 * A read-only record of one catalog entry: its numeric id, price and store product id. The
 * constructor fills it once, and the three getters read it.
 */
namespace Calnevan.HoroSchool.GameQuestion
{
    public class CatalogItem
    {
        private int m_ID;
        /// <summary>
        /// This is a double, so prices can carry fractions. ItemManager rejects fractions for the
        /// coin-bought items.
        /// </summary>
        private double m_Price;
        private string m_ProductID;

        public CatalogItem(int id, double price, string productID)
        {
            m_ID = id;
            m_Price = price;
            m_ProductID = productID;
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public double Price
        {
            get
            {
                return m_Price;
            }
        }

        public string ProductID
        {
            get
            {
                return m_ProductID;
            }
        }
    }
}
