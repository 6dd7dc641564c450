/*
 * Keeps two ID-keyed registries, one of Item entries and one of CatalogItem entries carrying a
 * store product ID and a price. The Add methods are internal, so entries are created from within
 * the same assembly, and each replaces any earlier entry with the same ID; lookups return null on
 * a miss.
 */
using System.Collections.Generic;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class ItemDefinition 
    {
        private Dictionary<int, Item> m_ItemTable;
        /// <summary>
        /// Keyed by the id given to AddCatalogItem, not by product ID, which is why lookup by
        /// product ID has to scan.
        /// </summary>
        private Dictionary<int, CatalogItem> m_CatalogItemTable;

        public ItemDefinition()
        {
            m_ItemTable = new Dictionary<int, Item>();
            m_CatalogItemTable = new Dictionary<int, CatalogItem>();
        }

        internal Item AddItem(int id, string name)
        {
            Item item = new Item(id, name);
            m_ItemTable[id] = item;
            return item;
        }

        public Item GetItem(int id)
        {
            Item item = null;
            return m_ItemTable.TryGetValue(id, out item) ? item : null;
        }

        internal CatalogItem AddCatalogItem(int id, string productID, double price)
        {
            CatalogItem catalogItem = new CatalogItem(id, price, productID);
            m_CatalogItemTable[id] = catalogItem;
            return catalogItem;
        }

        public CatalogItem GetCatalogItem(int id)
        {
            CatalogItem catalogItem = null;
            return m_CatalogItemTable.TryGetValue(id, out catalogItem) ? catalogItem : null;
        }

        /// <summary>
        /// Linear scan over the catalog for a matching product ID, returning null if none; with
        /// duplicate product IDs, the match returned depends on dictionary enumeration order.
        /// </summary>
        public CatalogItem GetCatalogItem(string productID)
        {
            CatalogItem catalogItem = null;
 
            foreach (KeyValuePair<int, CatalogItem> pair in m_CatalogItemTable)
            {
                if (pair.Value.ProductID == productID)
                {
                    catalogItem = pair.Value;
                    break;
                }
            }
            return catalogItem;
        }

        public int NumberOfItems
        {
            get
            {
                return m_ItemTable.Count;
            }
        }

        public int NumberOfCatalogItems
        {
            get
            {
                return m_CatalogItemTable.Count;
            }
        }

    }
}
