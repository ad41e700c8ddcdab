/*
 * Fills a WinForms TreeView with the titled element hierarchy of the command resource for a
 * version. The root tree node shows the document's title and carries its version in Tag. Each
 * child tree node carries its element name without the first character, such as "1.2" for "_1.2".
 * This has the same dotted form as the section indexes used by nipca_command.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;

namespace Rennonor.nipca
{
    class nipca_treeview
    {
        Stream _xmlStream;

        public bool loadtree(string nipca_version,TreeView treeview)
        {

            _xmlStream = nipca_manager.getNipcaResourceStream(nipca_version);
            if (_xmlStream == null)
                return false;

            XmlDocument xResource = new XmlDocument();
            using (_xmlStream)
            {
                // The using block disposes the stream after Load, so the field refers to a closed
                // stream afterwards.
                xResource.Load(_xmlStream);
            }

            XmlNode XmlRoot;            // 命令列表的root node
            TreeNode tnCgiTreeRoot;     // 命令列表的tree root node

            ////////////////////////////////////////////////////////////
            // NIPCA Command List Root   命令列表根節點 
            ////////////////////////////////////////////////////////////
            XmlRoot = xResource.ChildNodes[1];

            string title = xResource.DocumentElement.GetAttribute("title");
            treeview.Nodes.Clear();
            treeview.Nodes.Add(new TreeNode(title));
            tnCgiTreeRoot = treeview.Nodes[0];
            tnCgiTreeRoot.Tag = xResource.DocumentElement.GetAttribute("version");

            AddNode(XmlRoot, tnCgiTreeRoot);

            tnCgiTreeRoot.Expand();
            return true;
        }

        /// <summary>
        /// Recursively adds one tree node for each child element that has a non-empty title.
        /// Untitled children are skipped together with all their descendants. The cast to
        /// XmlElement assumes every child is an element.
        /// </summary>
        private void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            XmlNode xNode;
            XmlElement xElement;
            XmlNodeList xNodeList;
            TreeNode tNode;
            int i = 0;
            if (inXmlNode.HasChildNodes)
            {
                xNodeList = inXmlNode.ChildNodes;
                for (i = 0; i <= xNodeList.Count - 1; i++)
                {
                    xNode = inXmlNode.ChildNodes[i];
                    xElement = (XmlElement)xNode;
                    if(!string.IsNullOrEmpty(xElement.GetAttribute("title")))
                    {
                    inTreeNode.Nodes.Add(new TreeNode(xElement.GetAttribute("title")));
                    tNode = inTreeNode.Nodes[inTreeNode.Nodes.Count - 1];
                    // Drops the leading character of the element name, for example "_2.1.3"
                    // becomes "2.1.3", and stores the result as the node's Tag.
                    string value=xElement.Name.Remove(0,1);
                    tNode.Tag = value;
                    AddNode(xNode, tNode);
                    }
                }
            }
        }

    }
}
