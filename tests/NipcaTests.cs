/*
 * Exercises the NIPCA command definitions and support tables through private helpers, which
 * CallPrivate reaches by reflection. nipca_command answers lookups for a section id from its XML
 * definitions. NipcaSupportTable rewrites per-output alarm items and builds time zone rows into
 * that XML, and nipca_treeview turns titled XML elements into a TreeView hierarchy. Where a helper
 * reads private state, a test sets the xmldoc and _nipca fields directly before calling it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Rennonor.nipca;
using Rennonor.Utilities;
using Xunit;

namespace Rennonor.Tests
{
    public class NipcaTests
    {
        /// <summary>
        /// Finds an instance or static non-public method by name and invokes it. The args array is
        /// passed as it stands, so a caller can read ref arguments back from it after the call.
        /// </summary>
        private static object CallPrivate(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void ASectionWithoutDefinitionHasNoParameters()
        {
            nipca_command command = new DDeviceInfo().NipcaCommand;
            // Section 3.9.9 has no definition, so each lookup returns an empty collection instead
            // of throwing.
            Assert.Empty(command.getReqParamsName("3.9.9"));
            Assert.Empty(command.getRespParamsNameAndAliasname("3.9.9"));
            Assert.Empty(command.getRespParamsXpathAliasname("3.9.9"));
            Assert.Empty(command.getParamsNameValue("3.9", "/response", false));
            Assert.Empty(command.getReqHaveParamsOfDefaultValue("3.9.9"));
            Assert.Equal(-1, CallPrivate(command, "_removeDollarFromParamName", "out$", "out"));
        }

        [Fact]
        public void DroppedAlarmItemsTakeTheirSupportAndLimitationWithThem()
        {
            NipcaSupportTable table = new NipcaSupportTable();
            // Items, limitations and support flags are semicolon lists that line up by position.
            SupportTable response = new SupportTable { response_items = "byIn1;byIn2;byMotion", response_limitation = "0,1;0,1,2;0...9", response_support = "1;0;1" };
            object[] args = { "3.5.7", response };
            CallPrivate(table, "_transAlarmOutAction", args);
            // The rewritten table is read back from args, where reflection places ref arguments
            // after the call.
            response = (SupportTable)args[1];
            // byIn1 and byIn2 fold into one out$ByIn# item, and the second entry's limitation and
            // support are dropped with it, so all three lists keep the same length.
            Assert.Equal(new[] { "out$ByIn#;out$ByMotion", "0,1;0...9", "1;1" }, new[] { response.response_items, response.response_limitation, response.response_support });

            // On the request side the parameter_ fields are rewritten: out1ByIn2 is dropped
            // together with limitation a and support 0.
            SupportTable request = new SupportTable { parameter_items = "out1ByIn2;out1ByIn1", parameter_limitation = "a;b", parameter_support = "0;1" };
            args = new object[] { "3.5.8", request };
            CallPrivate(table, "_transAlarmOutAction", args);
            request = (SupportTable)args[1];
            Assert.Equal(new[] { "out$ByIn#", "b", "1" }, new[] { request.parameter_items, request.parameter_limitation, request.parameter_support });
        }

        [Fact]
        public void ATimeZoneTableWithoutIdsBuildsNoRows()
        {
            nipca_command command = new nipca_command();
            XmlDocument xml = new XmlDocument();
            xml.LoadXml("<nipca><table1><timezone id=\"1\" gmt=\"+00:00\" zone=\"UTC\" /></table1></nipca>");
            // Injects the XML document that _setSupportTimezone reads and changes.
            typeof(nipca_command).GetField("xmldoc", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(command, xml);
            NipcaSupportTable table = new NipcaSupportTable();
            typeof(NipcaSupportTable).GetField("_nipca", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(table, command);
            // The call reports success yet leaves table1 empty: the existing timezone element is
            // gone and no new row is added.
            Assert.Equal(true, CallPrivate(table, "_setSupportTimezone", new TimezoneTable { gmt = "+00:00", zone = "UTC" }));
            Assert.Equal("", xml.SelectSingleNode("/nipca/table1").InnerXml);
        }

        [Fact]
        public void TreeSkipsUntitledElementsAndKeepsTheTitledOnes()
        {
            XmlDocument xml = new XmlDocument();
            // Elements without a title, such as cgi, are skipped at every depth. The Tag is the
            // element name with its leading underscore removed.
            xml.LoadXml("<nipca><cgi /><_3 title=\"Settings\"><cgi /><_3.1 title=\"System\" /></_3></nipca>");
            TreeNode root = new TreeNode("NIPCA");
            CallPrivate(new nipca_treeview(), "AddNode", xml.DocumentElement, root);
            TreeNode settings = Assert.Single(root.Nodes.Cast<TreeNode>());
            Assert.Equal(new object[] { "Settings", "3" }, new[] { settings.Text, settings.Tag });
            TreeNode system = Assert.Single(settings.Nodes.Cast<TreeNode>());
            Assert.Equal(new object[] { "System", "3.1" }, new[] { system.Text, system.Tag });
        }
    }
}
