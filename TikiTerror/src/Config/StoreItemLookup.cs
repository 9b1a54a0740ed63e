/*
 * Reads store item definitions from the StoreConfig element of the core game config and turns them
 * into StoreItemVO objects for masks, outfits and powerups. The element is fetched once in the
 * static constructor. Each call parses the matching XML anew, so callers get fresh objects, and
 * the list methods return deferred queries that re-parse on every enumeration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Linq;
using System.Linq;
using TikiTerror.Store;

namespace TikiTerror.Config
{
    public static class StoreItemLookup
    {
        static XElement xml;

        static StoreItemLookup()
        {
            xml = GameConfig.CoreConfig.Element("StoreConfig");
        }

        #region Masks

        static public IEnumerable<StoreItemVO> GetAllMasks()
        {
            return xml.Element("Masks").Elements("Mask").Select(el => parseStoreItemXml(el));
        }

        static public StoreItemVO GetMaskByID(uint id)
        {
            string strId = id.ToString();
            // Matches on the "id" attribute, as parsing does; First
            // throws when no mask matches.
            XElement ret = xml.Element("Masks").Elements("Mask").Where(el => el.Attribute("id").Value == strId).First(); 
            return parseStoreItemXml(ret);
        }

        #endregion

        #region Outfits

        static public IEnumerable<StoreItemVO> GetAllOutfits()
        {
            return xml.Element("Outfits").Elements("Outfit").Select(el => parseStoreItemXml(el));
        }

        static public StoreItemVO GetOutfitByID(uint id)
        {
            string strId = id.ToString();
            // Same lookup as GetMaskByID, run against the Outfit elements.
            XElement ret = xml.Element("Outfits").Elements("Outfit").Where(el => el.Attribute("id").Value == strId).First();
            return parseStoreItemXml(ret);
        }

        #endregion

        #region Powerups

        static public IEnumerable<StoreItemVO> GetAllPowerups()
        {
            return xml.Element("Powerups").Elements("Powerup").Select(el => parseStoreItemXml(el));
        }

        #endregion        

        #region util

        static private StoreItemVO parseStoreItemXml(XElement itemXml)
        {
            // The id attribute and the Name, Description, JewelValue and Discount elements are
            // required; a missing one makes .Value throw a NullReferenceException. Discount goes
            // through Convert.ToSingle, which follows the current culture's number format.
            StoreItemVO ret = new StoreItemVO()
            {
                ID = uint.Parse(itemXml.Attribute("id").Value),
                Name = itemXml.Element("Name").Value,
                Description = itemXml.Element("Description").Value,
                JewelValue = uint.Parse(itemXml.Element("JewelValue").Value),
                Discount = Convert.ToSingle(itemXml.Element("Discount").Value),
            };

            XElement quantityXml = itemXml.Element("Quantity");
            // Quantity is optional; items without it count as a single unit.
            if (quantityXml != null)
            {
                ret.Quantity = uint.Parse(itemXml.Element("Quantity").Value);
            }
            else
            {
                ret.Quantity = 1;
            }

            return ret;
        }
        #endregion
    }
}
