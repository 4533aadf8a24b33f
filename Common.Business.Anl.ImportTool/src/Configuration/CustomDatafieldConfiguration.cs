/*
 * Holds the parameter list of one custom data field and builds it from param XML elements.
 * InitializeByDefaultXml appends every param element as it is. LoadXml merges by DorrinexID: a
 * known parameter only takes over the loaded Value, and an unknown one is appended whole. Both
 * copy paths create separate parameter objects through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class CustomDatafieldConfiguration : List<CustomDataFieldParameter>
    {
        private const String XML_ELEMENT_PARAM = "param";

        public CustomDatafieldConfiguration()
            : base()
        {
        }

        /// <summary>
        /// A null source gives an empty list.
        /// </summary>
        public CustomDatafieldConfiguration(CustomDatafieldConfiguration copyFrom) : base()
        {            
            if( copyFrom != null )
            {
                foreach( CustomDataFieldParameter paramIter in copyFrom )
                {
                    CustomDataFieldParameter cpParam = new CustomDataFieldParameter(paramIter);
                    this.Add(cpParam);
                }
            }
        }

        public void InitializeByDefaultXml(XmlNodeList paramList)
        {
            foreach (XmlNode node in paramList)
            {
                // Nodes other than param elements, such as whitespace or comments, are ignored.
                if (node.Name.Equals(XML_ELEMENT_PARAM))
                {
                    CustomDataFieldParameter param = new CustomDataFieldParameter();
                    param.InitializeByStandardXML(node);
                    this.Add(param);
                }
            }
        }

        /// <summary>
        /// Only Value is taken over, so the existing parameter keeps its caption, type and
        /// read-only flag. Example: a saved combo whose selected item has ID X makes the existing
        /// parameter select its own item X. If the saved combo has no selected item, Value is null
        /// and the existing selection stays.
        /// </summary>
        private void AddMerged(CustomDataFieldParameter param)
        {
            CustomDataFieldParameter foundParam = FindParamByDorrinexID(param.DorrinexID);
            if (foundParam != null)
            {
                foundParam.Value = param.Value;
            }
            else
            {
                this.Add(param);
            }
        }

        /// <summary>
        /// Returns the first parameter with exactly this DorrinexID, or null.
        /// </summary>
        public CustomDataFieldParameter FindParamByDorrinexID(String dorrinexID)
        {
            return this.Find(delegate(CustomDataFieldParameter paramIter)
            {
                if (paramIter.DorrinexID.Equals(dorrinexID))
                    return true;
                else
                    return false;
            });
        }

        public void SaveToXml( XmlDocument document, XmlElement parentNode)
        {
            foreach (CustomDataFieldParameter paramIter in this)
            {
                XmlElement node = document.CreateElement(XML_ELEMENT_PARAM);
                paramIter.SaveXml(document, node);
                parentNode.AppendChild(node);
            }
        }

        public void LoadXml(XmlNodeList paramList)
        {
            foreach (XmlNode node in paramList)
            {
                if (node.Name.Equals(XML_ELEMENT_PARAM))
                {
                    CustomDataFieldParameter param = new CustomDataFieldParameter();
                    param.LoadXml(node);
                    this.AddMerged(param);
                }
            }
        }

        /// <summary>
        /// Appends deep copies to whatever the list already holds. Unlike the copy constructor, a
        /// null source throws.
        /// </summary>
        public void CopyFrom(CustomDatafieldConfiguration copyFrom)
        {
            foreach (CustomDataFieldParameter paramIter in copyFrom)
            {
                CustomDataFieldParameter cpParam = new CustomDataFieldParameter(paramIter);
                this.Add(cpParam);
            }
        }
    }
}
