/*
 * Holds the item and catalog data read from the saved question database and answers coin-price and
 * product lookups. GetInstance creates one shared instance lazily, and its constructor runs
 * Initialize. Initialize loads the saved document through QuestionDatabase and parses it with
 * ParseItemDefinition. A parse failure is logged and leaves an empty definition, so the cost
 * properties then return 0. ValidateItemData runs the same parser on new text without touching the
 * loaded state.
 */
using System;
using System.Xml;
using Calnevan.Utils;

namespace Calnevan.HoroSchool.GameQuestion
{
    public class ItemManager
    {
        private static ItemManager s_Instance = null;

        private ItemDefinition m_ItemDefinition;

        private ItemManager()
        {
            Initialize();
        }

        public static ItemManager GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new ItemManager();
            }
            return s_Instance;
        }

        // Loads the items and the catalog of the saved question database; none when none is saved.
        public void Initialize()
        {
            // Starting from an empty definition means a missing or broken saved copy still leaves
            // a usable object. Calling this again rereads PlayerPrefs and replaces the previous
            // definition outright.
            ItemDefinition itemDefinition = new ItemDefinition();
            XmlDocument document = QuestionDatabase.LoadSavedDocument();
            if (document != null)
            {
                try
                {
                    itemDefinition = ParseItemDefinition(document);
                }
                catch (Exception exception)
                {
                    DebugUtils.LogError("Saved item data is broken: " + exception.Message);
                }
            }
            m_ItemDefinition = itemDefinition;
        }

        // Throws when xml has no valid items and catalog.
        public void ValidateItemData(string xml)
        {
            // Parses into a definition that is thrown away. FormatException from the checks, or
            // XmlException from malformed text, reaches the caller.
            ParseItemDefinition(QuestionDatabase.LoadDocument(xml));
        }

        public int AutoFillInCost
        {
            get
            {
                return GetItemCost(Constants.ITEM_AUTO_FILL_IN);
            }
        }

        public int RemoveWrongChoiceItemCost
        {
            get
            {
                return GetItemCost(Constants.ITEM_REMOVE_WRONG_CHOICE);
            }
        }

        public int SkipItemCost
        {
            get
            {
                return GetItemCost(Constants.ITEM_SKIP);
            }
        }

        public CatalogItem GetCatalogItem(string productID)
        {
            // A null or empty product id returns null without any lookup.
            if (string.IsNullOrEmpty(productID))
            {
                return null;
            }
            return m_ItemDefinition.GetCatalogItem(productID);
        }

        // The coin price of an in-game item (0 while there is no database).
        private int GetItemCost(int itemID)
        {
            CatalogItem catalogItem = m_ItemDefinition.GetCatalogItem(itemID);
            // The int cast cannot drop a fraction here, because ParseItemDefinition requires whole
            // prices for these three items.
            return (catalogItem != null) ? (int)catalogItem.Price : 0;
        }

        private static ItemDefinition ParseItemDefinition(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            ItemDefinition itemDefinition = new ItemDefinition();

            // The items section is optional, while GetSection makes the catalog section required.
            XmlElement items = root["items"];
            if (items != null)
            {
                foreach (XmlElement element in items.SelectNodes("item"))
                {
                    itemDefinition.AddItem(QuestionDatabase.ReadInt(element, "id"), element.GetAttribute("name"));
                }
            }

            foreach (XmlElement element in QuestionDatabase.GetSection(root, "catalog").SelectNodes("catalog_item"))
            {
                int id = QuestionDatabase.ReadInt(element, "id");
                double price = QuestionDatabase.ReadDouble(element, "price");
                // A repeated catalog id throws instead of replacing the first entry. A negative
                // price also throws, so 0 is the lowest allowed price.
                if (itemDefinition.GetCatalogItem(id) != null)
                {
                    throw new FormatException(QuestionDatabase.Describe(element) + " is there twice");
                }
                if (price < 0)
                {
                    throw new FormatException(QuestionDatabase.Describe(element) + ": the price is below 0");
                }
                itemDefinition.AddCatalogItem(id, element.GetAttribute("product_id"), price);
            }

            // The in-game items are bought with coins: whole prices, no product id.
            int[] coinItemIDs = { Constants.ITEM_AUTO_FILL_IN, Constants.ITEM_REMOVE_WRONG_CHOICE, Constants.ITEM_SKIP };
            foreach (int itemID in coinItemIDs)
            {
                CatalogItem catalogItem = itemDefinition.GetCatalogItem(itemID);
                if (catalogItem == null)
                {
                    throw new FormatException("qdb: catalog item " + itemID + " is missing");
                }
                // A price counts as whole when it equals its floor. For example, 2.0 passes, but
                // 2.5 fails because Math.Floor gives 2. The product id must equal
                // Constants.UNKNOWN_PRODUCT_ID.
                if (catalogItem.ProductID != Constants.UNKNOWN_PRODUCT_ID || catalogItem.Price != Math.Floor(catalogItem.Price))
                {
                    throw new FormatException("qdb: catalog item " + itemID + " must have no product_id and a price in whole coins");
                }
            }

            return itemDefinition;
        }
    }
}
