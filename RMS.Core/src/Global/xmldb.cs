/*
 * Stores named layout strings in one XML file per user under a fixed base directory. SaveLayout,
 * GetLayout and Deletelayout each resolve the file through UserLayoutFile and then walk the
 * user/layout entries. An entry matches when its userid and name equal the arguments after both
 * sides are upper-cased. Layout text is ASCII-encoded and Base64-wrapped on save and unwrapped on
 * read, so the Layout element holds no raw markup from the layout itself.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace RMS.Global
{
    public class xmldb
    {
        private static string UserLayoutFile(string user)
        {
            string baseDir = Path.GetFullPath(@"d:\data\");
            string full = Path.GetFullPath(Path.Combine(baseDir, user + ".xml"));
            if (!full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                return null;
            return full;
        }

        public static void SaveLayout(string user, string layoutname, string Layout)
        {
            // The per-user path that UserLayoutFile builds, the same file that load and delete use.
            string fname = UserLayoutFile(user);
            XmlDocument doc = new XmlDocument();
            // Starts true and is cleared by any matching entry. It decides whether a new layout
            // element must be appended.
            Boolean insertnode = true;
            try
            {
                if (System.IO.File.Exists(fname))
                {
                    doc.Load(fname);
                    foreach (XmlNode xnlCodeList in doc.SelectNodes("user/layout"))
                    {
                        // Every matching entry is overwritten, not only the first, so duplicate
                        // entries all receive the new layout.
                        if ((xnlCodeList.SelectSingleNode("userid").InnerText).ToUpper() == user.ToUpper() && (xnlCodeList.SelectSingleNode("name").InnerText).ToUpper() == layoutname.ToUpper())
                        {
                            xnlCodeList.SelectSingleNode("Layout").InnerText = Convert.ToBase64String((ASCIIEncoding.ASCII.GetBytes(Layout))); 
                            insertnode = false;
                        }
                    }
                    if (insertnode)
                    {
                        XmlNode nodeuser = doc.CreateElement("layout");
                        XmlNode nodeuserid = doc.CreateElement("userid");
                        nodeuserid.InnerText = user;
                        nodeuser.AppendChild(nodeuserid);
                        XmlNode nodename = doc.CreateElement("name");
                        nodename.InnerText = layoutname;
                        nodeuser.AppendChild(nodename);
                        XmlNode nodelayout = doc.CreateElement("Layout");
                        nodelayout.InnerText = Convert.ToBase64String((ASCIIEncoding.ASCII.GetBytes(Layout)));
                        nodeuser.AppendChild(nodelayout);
                        // Appends under the existing root, which requires the loaded file to have
                        // a top-level user element.
                        doc.SelectSingleNode("user").AppendChild(nodeuser);
                    }
                    doc.Save(fname);
                }
                else
                {
                    // No file yet, so the user root is created first and one layout entry is added
                    // under it.
                    XmlNode nodeuser1 = doc.CreateElement("user");
                    doc.AppendChild(nodeuser1);
                    XmlNode nodeuser = doc.CreateElement("layout");
                    XmlNode nodeuserid = doc.CreateElement("userid");
                    nodeuserid.InnerText = user;
                    nodeuser.AppendChild(nodeuserid);
                    XmlNode nodename = doc.CreateElement("name");
                    nodename.InnerText = layoutname;
                    nodeuser.AppendChild(nodename);
                    XmlNode nodelayout = doc.CreateElement("Layout");
                    nodelayout.InnerText = Convert.ToBase64String((ASCIIEncoding.ASCII.GetBytes(Layout)));
                    nodeuser.AppendChild(nodelayout);
                    nodeuser1.AppendChild(nodeuser);
                    doc.Save(fname);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string GetLayout(string user, string layoutname)
        {
            XmlDocument doc = new XmlDocument();
            string layout = string.Empty;
            try
            {
                string fname = UserLayoutFile(user);
                if (fname != null && System.IO.File.Exists(fname))
                {
                    doc.Load(fname);
                    // layout is reassigned on each match, so the last match wins. If nothing
                    // matches, or the file or path is missing, the result is the empty string.
                    foreach (XmlNode xnlCodeList in doc.SelectNodes("user/layout"))
                    {
                        if ((xnlCodeList.SelectSingleNode("userid").InnerText).ToUpper() == user.ToUpper() && (xnlCodeList.SelectSingleNode("name").InnerText).ToUpper() == layoutname.ToUpper())
                        {
                            layout = ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(xnlCodeList.SelectSingleNode("Layout").InnerText));
                        }
                            
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return layout;
        }
        public static void Deletelayout(string user, string layoutname)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                string fname = UserLayoutFile(user);
                if (fname != null && System.IO.File.Exists(fname))
                {
                    doc.Load(fname);
                    foreach (XmlNode xnlCodeList in doc.SelectNodes("user/layout"))
                    {
                        if ((xnlCodeList.SelectSingleNode("userid").InnerText).ToUpper() == user.ToUpper() && (xnlCodeList.SelectSingleNode("name").InnerText).ToUpper() == layoutname.ToUpper())
                        {
                            //Delete the Node 
                            xnlCodeList.ParentNode.RemoveChild(xnlCodeList);
                        }
                    }
                    // The file is saved even when no entry matched, rewriting its current content.
                    doc.Save(fname);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
