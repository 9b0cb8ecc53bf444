/*
 * Converts a DataSet into an XmlDocument by parsing the XML text that the DataSet produces for its
 * data.
 */
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Drawing.Printing;

namespace CALLAVEL.TARGET.BS.WebService
{
    public static class Common
    {
        /// <summary>
        /// DataSet를 XmlDocument로 변환하는 함수
        /// </summary>
        /// <param name="AdoDs"></param>
        /// <returns></returns>
        public static System.Xml.XmlDocument GetXMLDoc(DataSet AdoDs)
        {
            System.Xml.XmlDocument AdoDoc = null;

            AdoDoc = new System.Xml.XmlDocument();
            // GetXml returns the data without an inline schema, so the resulting document holds
            // row values but no column type information.
            AdoDoc.LoadXml(AdoDs.GetXml());

            return AdoDoc;
        }
    }
}
