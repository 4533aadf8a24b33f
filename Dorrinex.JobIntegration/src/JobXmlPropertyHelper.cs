/*
 * Keeps job property data as one XML document with a job-properties root that holds one
 * page-properties element per page id, and mirrors it as a string. Setting XmlData parses a whole
 * document. SetXmlData replaces one page's content and serializes the document again. GetXmlData
 * returns that page's child elements joined as text.
 */
using System;
using System.Linq;

namespace Dorrinex.JobIntegration {
    using System.Xml.Linq;

    public class JobXmlPropertyHelper {
        /// <summary>
        /// Stays null until XmlData or SetXmlData is first used, and in that state GetXmlData
        /// returns an empty string.
        /// </summary>
        private XDocument _xDocument;
        private string _xmlData = "";
        public JobXmlPropertyHelper() {
            _xDocument = null;
        }
        public string XmlData {
            get => _xmlData;
            set {
                _xmlData = value;

                // A null or empty value starts a fresh document that holds only the root element.
                if (!string.IsNullOrEmpty(_xmlData)) {
                    _xDocument = XDocument.Parse(value);
                } else {
                    _xDocument = new XDocument(new XElement("job-properties"));
                }
            }
        }

        public void SetXmlData(string pageId, string xmlData) {
            if (_xDocument == null) {
                _xDocument = new XDocument(new XElement("job-properties"));
            }

            if (_xDocument.Root != null) {
                var pageProperty = _xDocument.Root.Elements("page-properties").Where(element => { return element.Attribute("id").Value == pageId; }).FirstOrDefault();
                // A page id not yet present gets a new element at the end of the root. An existing
                // page has its content cleared, so new data replaces the old content rather than
                // adding to it.
                if (pageProperty == null) {
                    pageProperty = new XElement("page-properties", new XAttribute("id", pageId));
                    _xDocument.Root.Add(pageProperty);
                } else {
                    pageProperty.RemoveNodes();
                }

                // Only the parsed root element is stored. A null or empty xmlData therefore leaves
                // the page element in place but empty.
                if (!string.IsNullOrEmpty(xmlData)) {
                    var xDocument = XDocument.Parse(xmlData);
                    if (xDocument.Root != null) {
                        pageProperty.Add(xDocument.Root);
                    }
                }

                // Serializing again after each page update keeps the XmlData getter in step with
                // the document.
                _xmlData = _xDocument.ToString();
            }
        }

        public string GetXmlData(string pageId) {
            string input = "";
            if (_xDocument != null) {
                var pageProperty = _xDocument.Root.Elements("page-properties").Where(element => { return element.Attribute("id").Value == pageId; }).FirstOrDefault();
                if (pageProperty != null && pageProperty.HasElements) {
                    // Each child is serialized on its own with nothing between them, so a page
                    // holding <a/> and <b/> yields "<a /><b />".
                    input = pageProperty.Elements().Aggregate(input, (current, xElement) => current + xElement.ToString());
                }
            }

            return input;
        }
    }
}
