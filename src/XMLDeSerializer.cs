/*
 * Turns an XML document into a DataSet. Each child of the root becomes a row, and each of that
 * child's own children becomes a string column holding its inner text. Consecutive siblings with
 * the same element name fill one table named after them.
 */
using System;
using System.Data;
using System.Xml;

namespace CALLAVEL.TARGET.BS.WebService
{
    public static class XMLDeSerializer
    {
        public static DataSet ConvertToDataSet(XmlDocument xdoc)
        {
            DataSet ds = null;
            string tblname = null;
            long Col_Cnt = 0;
            long i = 0;
            XmlNode cnode = null;
            DataTable tbl = null;
            DataRow drow = null;
            ds = new DataSet();
            if (xdoc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
                {
                    // For children A, A, B this gives table A with two rows and table B with one.
                    // A name that recurs after a different one builds a second table of that name,
                    // which DataSet.Tables.Add rejects.
                    if (tblname != node.Name)
                    {
                        tblname = node.Name;
                        tbl = new DataTable(tblname);
                        drow = tbl.NewRow();
                        for (i = 0; i < node.ChildNodes.Count; i++)
                        {
                            cnode = node.ChildNodes[Convert.ToInt32(i)];
                            tbl.Columns.Add(cnode.Name);
                            drow[cnode.Name] = node.ChildNodes[Convert.ToInt32(i)].InnerText;
                        }
                        tbl.Rows.Add(drow);
                        ds.Tables.Add(tbl);
                    }
                    else
                    {
                        drow = tbl.NewRow();
                        for (i = 0; i < node.ChildNodes.Count; i++)
                        {
                            cnode = node.ChildNodes[Convert.ToInt32(i)];
                            // A later row may add columns, and earlier rows hold DBNull in them.
                            if (!tbl.Columns.Contains(cnode.Name)) tbl.Columns.Add(cnode.Name);
                            drow[cnode.Name] = node.ChildNodes[Convert.ToInt32(i)].InnerText;
                        }
                        tbl.Rows.Add(drow);
                    }
                }
            }            
            return ds;
        }
    }
}
