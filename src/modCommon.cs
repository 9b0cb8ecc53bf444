/*
 * Gives shared helpers that turn an XmlDocument whose root children are rows into a DataSet, check
 * that a DataSet's first table has usable rows, and pass numbers through GetNumber, whose short
 * form fixes the decimal count at two.
 */
using System;
using System.Data;
using System.Xml;


namespace CALLAVEL.TARGET.BS.WebService
{
    static class modCommon
    {

        #region GetFilePathName

        //start of 'GetFilePathName' event
        public static string GetFilePathName()
        {
            return "";
        }


        //end of 'GetFilePathName' event
        #endregion

        #region cnvtToDs
        //start of 'cnvtToDs' event
        public static DataSet cnvtToDs(XmlDocument xdoc)
        {
            DataSet AdoDs = null;
            string TableName = null;
            int i = 0;
            int C = 0;
            XmlNode xn = default(XmlNode);
            DataTable Tb = null;

            DataRow rw = null;

            AdoDs = new DataSet();

           

            // Only the root's direct children are read; each becomes one row, and its own child
            // elements become columns holding their inner text as strings.
            if (xdoc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode xnode in xdoc.DocumentElement.ChildNodes)
                {
                    // A new table starts whenever the element name differs from the previous
                    // sibling's, so consecutive same-named elements share one table; e.g. siblings
                    // A, A, B give table A with two rows and table B with one.
                    if (TableName != xnode.Name)
                    {
                        TableName = xnode.Name;
                        Tb = new DataTable(TableName);
                        rw = Tb.NewRow();
                        for (C = 0; C < xnode.ChildNodes.Count; C++)
                        {
                            xn = xnode.ChildNodes[C];
                            Tb.Columns.Add(xn.Name);
                            rw[xn.Name] = xnode.ChildNodes[C].InnerText;
                        }
                        Tb.Rows.Add(rw);
                        AdoDs.Tables.Add(Tb);
                    }
                    else
                    {
                        rw = Tb.NewRow();
                        for (C = 0; C < xnode.ChildNodes.Count; C++)
                        {
                            xn = xnode.ChildNodes[C];
                            // Later rows may bring fields the first row lacked, so missing columns
                            // are added here, and earlier rows hold DBNull for them.
                            if (!Tb.Columns.Contains(xn.Name)) Tb.Columns.Add(xn.Name);
                            rw[xn.Name] = xnode.ChildNodes[C].InnerText;
                        }
                        Tb.Rows.Add(rw);
                    }
                }
            }

            return AdoDs;
        }
        //end of 'cnvtToDs' event
        #endregion

        #region CheckData
        //start of 'CheckData' event
        public static bool CheckData(DataSet AssDs)
        {
            // Returns true only when the DataSet and its first table have no errors and that table
            // has at least one row; later tables are never checked.
            if ((AssDs.HasErrors))
            {
                return false;
            }
            if ((AssDs.Tables.Count == 0))
            {
                return false;
            }
            if ((AssDs.Tables[0].HasErrors))
            {
                return false;
            }
            if ((AssDs.Tables[0].Rows.Count == 0))
            {
                return false;
            }
            return true;
        }
        //end of 'CheckData' event
        #endregion

        #region GetNumber
        //start of 'GetNumber' event
        public static double GetNumber(double dblTot)
        {
            return GetNumber(dblTot, 2);
        }

        //end of 'GetNumber' event
        //start of 'GetNumber' event
        public static double GetNumber(double dblTot, short intDec)
        {
            // The format info comes from a new culture with user overrides off, so setting its
            // decimal digits changes no shared culture, and dblTot is returned as passed in.
            System.Globalization.NumberFormatInfo DBFormatProvider = new System.Globalization.CultureInfo("en-Us", false).NumberFormat;

            DBFormatProvider.NumberDecimalDigits = intDec;

            return dblTot;
        }
        //end of 'GetNumber' event
        #endregion

    }
}
