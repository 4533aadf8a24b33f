/*
 * Reads and writes single settings as child elements of an XML node, one element per setting with
 * its value as inner text. Booleans are stored as "1" or "0", and numbers as their ToString text.
 * Getters return false or null when the element is missing.
 */
using System;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    class XmlHelper
    {
        /// <summary>
        /// Only the exact text "1" counts as true. A missing element, "0", "true" or any other text
        /// gives false.
        /// </summary>
        public static bool GetBoolSettingFromNode(XmlNode node, string settingName)
        {
            bool result = false;
            XmlNode n = node[settingName];
            if(n != null && n.InnerText.Equals("1"))            
                result = true;

            return result;
        }

        /// <summary>
        /// Returns null for a missing element and an empty string for an element that is present
        /// but empty.
        /// </summary>
        public static string GetStringSettingFromNode(XmlNode node, string settingName)
        {
            string result;
            XmlNode n = node[settingName];
            result = n?.InnerText;            
            return result;
        }

        /// <summary>
        /// A missing, empty or whitespace-only element gives null. Otherwise Convert.ToInt32 throws
        /// FormatException on non-numeric text and OverflowException outside the Int32 range.
        /// </summary>
        public static int? GetIntSettingFromNode(XmlNode node, string settingName)
        {
            int? result = null;
            XmlNode n = node[settingName];
            if (!string.IsNullOrWhiteSpace(n?.InnerText))
            {                
                result = System.Convert.ToInt32(n.InnerText);                
            }
            return result;
        }

        /// <summary>
        /// Same rules as the int version. A negative value such as "-1" throws OverflowException.
        /// </summary>
        public static uint? GetUIntSettingFromNode(XmlNode node, string settingName)
        {
            uint? result = null;
            XmlNode n = node[settingName];
            if (!string.IsNullOrWhiteSpace(n?.InnerText))
            {
                result = System.Convert.ToUInt32(n.InnerText);
            }
            return result;
        }


        /// <summary>
        /// Writes "1" or "0", the only form that GetBoolSettingFromNode reads back as true.
        /// </summary>
        public static void AddSetting(XmlDocument doc, XmlElement element, string settingName, bool val)
        {
            XmlElement newelement = doc.CreateElement(settingName);
            newelement.InnerText = val ? "1" : "0";
            element.AppendChild((XmlNode)newelement);
        }

        public static void AddSetting(XmlDocument doc, XmlElement element, string settingName, string val)
        {
            XmlElement newelement = doc.CreateElement(settingName);
            newelement.InnerText = val;
            element.AppendChild((XmlNode)newelement);
        }

        public static void AddSetting(XmlDocument doc, XmlElement element, string settingName, int val)
        {
            XmlElement newelement = doc.CreateElement(settingName);
            newelement.InnerText = val.ToString();
            element.AppendChild((XmlNode)newelement);
        }

        public static void AddSetting(XmlDocument doc, XmlElement element, string settingName, uint val)
        {
            XmlElement newelement = doc.CreateElement(settingName);
            newelement.InnerText = val.ToString();
            element.AppendChild((XmlNode)newelement);
        }
    }
}
