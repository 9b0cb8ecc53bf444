/*
 * Turns a DataSet into an XmlDocument by rendering it as XML text and parsing that text back in.
 */
using System.Data;
using System.Data.SqlClient;
using System.Xml;
namespace CALLAVEL.TARGET.BS.WebService
{
    public static class XMLSerializer
    {
        #region GetXMLDoc

        public static XmlDocument GetXMLDoc(DataSet AdoDs)
        {
            XmlDocument xd = null;
            xd = new XmlDocument();
            xd.LoadXml(AdoDs.GetXml());
            return xd;
        }

        #endregion
    }
}
