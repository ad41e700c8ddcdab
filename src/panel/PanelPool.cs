/*
 * Builds a lookup table from dotted section indexes such as "3.3.10" to panel class names, then
 * resolves an index to a fully qualified type name under Rennonor.panel. The constructor fills the
 * table once for a given protocol version and it is only read afterwards. Two blocks depend on
 * that version: sections 3.6.5 to 3.6.19 map to different panels, and 4.1.17 and 4.1.18 exist only
 * up to NIPCA_1_9_8. A section that was never added, such as 4.1.3, resolves to null.
 */
using System.Collections.Specialized;
using Rennonor.nipca;

namespace Rennonor.panel {
    class PanelPool {
        /// <summary>
        /// Keys are compared as whole strings, so "3.3.1" and "3.3.10" are separate entries. The
        /// field is null until _buildPanelPool runs.
        /// </summary>
        NameValueCollection _panels;

        /// <summary>
        /// Fills the section-to-panel table for the given protocol version. Values are class names
        /// relative to the Rennonor.panel namespace, either "pn_x_y.pn_x_y_z" or "pn_base" for
        /// sections with no dedicated panel. NameValueCollection.Add appends rather than replaces,
        /// so adding a key twice would make Get return both names joined by a comma, which no class
        /// name matches.
        /// </summary>
        void _buildPanelPool(int nipca_version) {
            // A new collection is created on each call, so a rebuild for another version replaces
            // the table instead of adding to the old entries.
            _panels = new NameValueCollection();
			
			// In most entries the value's first segment repeats the key's first two numbers and
			// the second repeats the whole key with underscores, so "3.2.4" gives
			// "pn_3_2.pn_3_2_4". Insertion order does not affect lookups; each key only has to
			// appear once.
			_panels.Add("3.1.1", "pn_3_1.pn_3_1_1"); 
			_panels.Add("3.1.2", "pn_3_1.pn_3_1_2");     
			// Every "pn_base" entry resolves to the same class, "Rennonor.panel.pn_base", no
			// matter which section asked for it.
			_panels.Add("3.1.3", "pn_base"); 
			
		 
			_panels.Add("3.1.4", "pn_3_1.pn_3_1_4"); 
			_panels.Add("3.1.5", "pn_3_1.pn_3_1_5"); 
			_panels.Add("3.1.6", "pn_3_1.pn_3_1_6");
			
			
			_panels.Add("3.1.7", "pn_3_1.pn_3_1_7");
			_panels.Add("3.2.1", "pn_3_2.pn_3_2_1");
			_panels.Add("3.2.2", "pn_3_2.pn_3_2_2");
			
			
			_panels.Add("3.2.3", "pn_3_2.pn_3_2_3");
			_panels.Add("3.2.4", "pn_3_2.pn_3_2_4");
			_panels.Add("3.3.1", "pn_3_3.pn_3_3_1");
			_panels.Add("3.3.2", "pn_3_3.pn_3_3_2");
			
			_panels.Add("3.3.3", "pn_3_3.pn_3_3_3");
			
			// Sections with no dedicated panel still need an entry here; without one, the lookup
			// returns null instead of falling back to pn_base.
			_panels.Add("3.3.4", "pn_base");
			_panels.Add("3.3.5", "pn_3_3.pn_3_3_5");
			_panels.Add("3.3.6", "pn_3_3.pn_3_3_6"); 			
			_panels.Add("3.3.7", "pn_3_3.pn_3_3_7");
			
			
			_panels.Add("3.3.8", "pn_base");
			_panels.Add("3.3.9", "pn_3_3.pn_3_3_9");    
			 
			
			_panels.Add("3.3.10", "pn_3_3.pn_3_3_10");
			
			_panels.Add("3.3.11", "pn_3_3.pn_3_3_11");
			 
			_panels.Add("3.3.12", "pn_3_3.pn_3_3_12");
			
			
			
			_panels.Add("3.3.13", "pn_3_3.pn_3_3_13");
			_panels.Add("3.3.14", "pn_3_3.pn_3_3_14");
			    
			_panels.Add("3.3.15", "pn_3_3.pn_3_3_15");    
			 
			_panels.Add("3.3.16", "pn_3_3.pn_3_3_16"); 
			
			_panels.Add("3.3.17", "pn_3_3.pn_3_3_17");
			
			
			_panels.Add("3.3.18", "pn_3_3.pn_3_3_18"); 
			
			
			_panels.Add("3.3.19", "pn_3_3.pn_3_3_19");
			_panels.Add("3.3.20", "pn_3_3.pn_3_3_20");    
			
			_panels.Add("3.3.21", "pn_3_3.pn_3_3_21");    
			
			
			_panels.Add("3.3.22", "pn_3_3.pn_3_3_22"); 
			 
			_panels.Add("3.3.23", "pn_base"); 
			
			_panels.Add("3.3.24", "pn_base");
			
			
			
			_panels.Add("3.3.25", "pn_3_3.pn_3_3_25");     
			 
			 			
			_panels.Add("3.3.26", "pn_base"); 
			
			_panels.Add("3.3.27", "pn_3_3.pn_3_3_27");    
			
			
			_panels.Add("3.3.28", "pn_base"); 
			 
			_panels.Add("3.3.29", "pn_3_3.pn_3_3_29");    
			
			_panels.Add("3.3.30", "pn_3_3.pn_3_3_30"); 
			_panels.Add("3.3.31", "pn_3_3.pn_3_3_31");     
			
			_panels.Add("3.3.32", "pn_3_3.pn_3_3_32");    
			_panels.Add("3.3.33", "pn_base");
			_panels.Add("3.4.1", "pn_3_4.pn_3_4_1");     
			
			
			_panels.Add("3.4.2", "pn_3_4.pn_3_4_2");
			    
			_panels.Add("3.4.3", "pn_base"); 
			
			
			_panels.Add("3.4.4", "pn_3_4.pn_3_4_4");
			
			_panels.Add("3.4.5", "pn_3_4.pn_3_4_5");
			
			
			_panels.Add("3.4.6", "pn_3_4.pn_3_4_6");    
			 
			_panels.Add("3.4.7", "pn_base"); 
			
			
			_panels.Add("3.4.8", "pn_3_4.pn_3_4_8");    
			 
			
			_panels.Add("3.4.9", "pn_base");
			_panels.Add("3.4.10", "pn_3_4.pn_3_4_10");
			  
			_panels.Add("3.4.11", "pn_3_4.pn_3_4_11"); 
			
			
			_panels.Add("3.4.12", "pn_3_4.pn_3_4_12");  
			 
			_panels.Add("3.4.13", "pn_base"); 
			
			
			_panels.Add("3.4.14", "pn_3_4.pn_3_4_14");    
			
			_panels.Add("3.4.15", "pn_base");
			 
			_panels.Add("3.4.16", "pn_3_4.pn_3_4_16");    
			
			_panels.Add("3.4.17", "pn_base");
			
			
			_panels.Add("3.4.18", "pn_3_4.pn_3_4_18");    
			 
			
			_panels.Add("3.4.19", "pn_base");
			_panels.Add("3.4.20", "pn_3_4.pn_3_4_20");    
			
			_panels.Add("3.4.21", "pn_base"); 
			 
			_panels.Add("3.4.22", "pn_base"); 
			
			 
			_panels.Add("3.4.23", "pn_3_4.pn_3_4_23"); 
			
			 
			_panels.Add("3.4.24", "pn_base");
			
			
			_panels.Add("3.4.25", "pn_3_4.pn_3_4_25");    
			
			_panels.Add("3.4.26", "pn_base"); 
			 
			_panels.Add("3.4.27", "pn_3_4.pn_3_4_27");    
			_panels.Add("3.5.1", "pn_3_5.pn_3_5_1"); 
			 
			  
			_panels.Add("3.5.2", "pn_3_5.pn_3_5_2");  
			
			 
			_panels.Add("3.5.3", "pn_3_5.pn_3_5_3"); 
			 
			_panels.Add("3.5.4", "pn_3_5.pn_3_5_4");  
			 
			_panels.Add("3.5.5", "pn_3_5.pn_3_5_5"); 
			
			_panels.Add("3.5.6", "pn_3_5.pn_3_5_6");
			 
			_panels.Add("3.5.7", "pn_base");  
			_panels.Add("3.5.8", "pn_3_5.pn_3_5_8");   
			  
			_panels.Add("3.5.9", "pn_base"); 
			
			
			_panels.Add("3.5.10", "pn_3_5.pn_3_5_10");    
			
			_panels.Add("3.5.11", "pn_base");
			
			
			_panels.Add("3.5.12", "pn_3_5.pn_3_5_12");    
			
			_panels.Add("3.5.13", "pn_3_5.pn_3_5_13");
			
			_panels.Add("3.5.14", "pn_base");
			_panels.Add("3.5.15", "pn_3_5.pn_3_5_15");    
			 
			_panels.Add("3.5.16", "pn_3_5.pn_3_5_16");    
			_panels.Add("3.6.1", "pn_base"); 
			
			_panels.Add("3.6.2", "pn_3_6.pn_3_6_2"); 
			
			_panels.Add("3.6.3", "pn_base");
			
			_panels.Add("3.6.4", "pn_3_6.pn_3_6_4");

			// The version is compared as an ordered integer, so any value not above NIPCA_1_9_5
			// takes this branch and every later value takes the else branch. Only keys 3.6.5 to
			// 3.6.19 differ between the two tables.
			if (nipca_version <= nipca_manager.NIPCA_1_9_5)
			{
				// In this branch each dedicated panel is numbered two above its key. For example,
				// "3.6.9" resolves to pn_3_6.pn_3_6_11 here but to pn_3_6.pn_3_6_9 on newer
				// versions.
				_panels.Add("3.6.5", "pn_3_6.pn_3_6_7"); 
				_panels.Add("3.6.6", "pn_3_6.pn_3_6_8"); 
				_panels.Add("3.6.7", "pn_3_6.pn_3_6_9");
				_panels.Add("3.6.8", "pn_base");
				_panels.Add("3.6.9", "pn_3_6.pn_3_6_11"); 
				_panels.Add("3.6.10", "pn_base"); 
				_panels.Add("3.6.11", "pn_3_6.pn_3_6_13"); 
				_panels.Add("3.6.12", "pn_base"); 
				_panels.Add("3.6.13", "pn_3_6.pn_3_6_15"); 
				_panels.Add("3.6.14", "pn_3_6.pn_3_6_16");    
				_panels.Add("3.6.15", "pn_3_6.pn_3_6_17");    
				
				 
				_panels.Add("3.6.16", "pn_3_6.pn_3_6_18");
				// This branch stops at 3.6.17, so on older versions 3.6.18 and 3.6.19 have no
				// entry and resolve to null.
				_panels.Add("3.6.17", "pn_3_6.pn_3_6_19");
			}
			else
			{
				// For newer versions each key maps to the panel with its own number, except the
				// sections listed as pn_base.
				_panels.Add("3.6.5", "pn_base");
				_panels.Add("3.6.6", "pn_3_6.pn_3_6_6");
				_panels.Add("3.6.7", "pn_3_6.pn_3_6_7");
				_panels.Add("3.6.8", "pn_3_6.pn_3_6_8");
				_panels.Add("3.6.9", "pn_3_6.pn_3_6_9");
				_panels.Add("3.6.10", "pn_base");
				_panels.Add("3.6.11", "pn_3_6.pn_3_6_11");
				_panels.Add("3.6.12", "pn_base");
				_panels.Add("3.6.13", "pn_3_6.pn_3_6_13");
				_panels.Add("3.6.14", "pn_base");
				_panels.Add("3.6.15", "pn_3_6.pn_3_6_15");
				_panels.Add("3.6.16", "pn_3_6.pn_3_6_16");
				_panels.Add("3.6.17", "pn_3_6.pn_3_6_17");
				_panels.Add("3.6.18", "pn_3_6.pn_3_6_18");
				_panels.Add("3.6.19", "pn_3_6.pn_3_6_19");
			}


			// From here on, entries no longer depend on the version.
			_panels.Add("3.6.20", "pn_base"); 
			
			
			_panels.Add("3.6.21", "pn_3_6.pn_3_6_21");    
			
			_panels.Add("3.7.1", "pn_base"); 
			 
			
			_panels.Add("3.7.2", "pn_3_7.pn_3_7_2"); 
			 
			_panels.Add("3.7.3", "pn_3_7.pn_3_7_3"); 
			 
			_panels.Add("3.7.4", "pn_3_7.pn_3_7_4");  
			
			 
			_panels.Add("3.7.5", "pn_3_7.pn_3_7_5");  
			 
			_panels.Add("3.7.6", "pn_3_7.pn_3_7_6"); 
			 
			_panels.Add("3.7.7", "pn_3_7.pn_3_7_7");  
			 
			_panels.Add("3.7.8", "pn_3_7.pn_3_7_8");  
			 
			_panels.Add("3.8.1", "pn_base");
			  
			
			_panels.Add("3.8.2", "pn_3_8.pn_3_8_2"); 
			 
			_panels.Add("3.8.3", "pn_3_8.pn_3_8_3"); 
			 
			_panels.Add("3.8.4", "pn_3_8.pn_3_8_4");  
			 
			_panels.Add("3.9.1", "pn_base"); 
			 
			 
			_panels.Add("3.9.2", "pn_3_9.pn_3_9_2"); 
			
			 
			_panels.Add("3.9.3", "pn_3_9.pn_3_9_3"); 
			 
			_panels.Add("3.9.4", "pn_base"); 
			 
			_panels.Add("3.9.5", "pn_3_9.pn_3_9_5");  
			
			_panels.Add("3.9.6", "pn_3_9.pn_3_9_6"); 
			
			 
			_panels.Add("3.9.7", "pn_base"); 
			 
			 
			_panels.Add("3.9.8", "pn_3_9.pn_3_9_8"); 
			
			 
			_panels.Add("3.9.9", "pn_3_9.pn_3_9_9");  
			
			 
			// Section 4.1 panels live in the pn_4_1 group. Keys skip 4.1.3, as the comment further
			// down notes.
			_panels.Add("4.1.1", "pn_4_1.pn_4_1_1"); 
			
			 
			_panels.Add("4.1.2", "pn_4_1.pn_4_1_2"); 
			
			 
			// 4.1.3 - For sharing with NIPCA 1.0 modules and can't do more checking here.
			 
			_panels.Add("4.1.4", "pn_4_1.pn_4_1_4");  
			
			// Because 4.1.3 is skipped, looking it up returns null rather than a panel name.
			_panels.Add("4.1.5", "pn_4_1.pn_4_1_5");  
			
			_panels.Add("4.1.6", "pn_4_1.pn_4_1_6"); 
			
			_panels.Add("4.1.7", "pn_4_1.pn_4_1_7");  
			
			_panels.Add("4.1.8", "pn_4_1.pn_4_1_8");  
			
			_panels.Add("4.1.9", "pn_4_1.pn_4_1_9");  
			
			 
			_panels.Add("4.1.10", "pn_4_1.pn_4_1_10"); 
			
			_panels.Add("4.1.11", "pn_4_1.pn_4_1_11"); 
			
			_panels.Add("4.1.12", "pn_4_1.pn_4_1_12"); 
			
			 
			_panels.Add("4.1.13", "pn_4_1.pn_4_1_13"); 
			 
			_panels.Add("4.1.14", "pn_4_1.pn_4_1_14"); 
			
			_panels.Add("4.1.15", "pn_base"); 
			
			_panels.Add("4.1.16", "pn_4_1.pn_4_1_16"); 
			
			// 4.1.17/18 - For sharing with earlier NIPCA 2.0 modules and can't do more checking here.
			if (nipca_version <= nipca_manager.NIPCA_1_9_8)
			{
				// Both entries are added only for versions not above NIPCA_1_9_8. With any newer
				// version they are absent and getPanelClassName returns null for them.
				_panels.Add("4.1.17", "pn_4_1.pn_4_1_17");  
				_panels.Add("4.1.18", "pn_4_1.pn_4_1_18");  
			}
	
			 
			// Sections 5.1.1 to 5.1.3 share the generic pn_base panel.
			_panels.Add("5.1.1", "pn_base"); 
			 
			 
			_panels.Add("5.1.2", "pn_base"); 
			 
			_panels.Add("5.1.3", "pn_base"); 
			 
			_panels.Add("5.1.4", "pn_5_1.pn_5_1_4"); 
			
			 
			_panels.Add("5.1.5", "pn_5_1.pn_5_1_5"); 
			 
			 
			_panels.Add("5.1.6", "pn_5_1.pn_5_1_6"); 
			
			 
			_panels.Add("5.1.7", "pn_5_1.pn_5_1_7"); 
			 
			 
			_panels.Add("5.1.8", "pn_5_1.pn_5_1_8"); 
			 
			 
			_panels.Add("5.1.9", "pn_5_1.pn_5_1_9"); 
			 
			 
			_panels.Add("5.1.10", "pn_5_1.pn_5_1_10"); 
			 
			 
			_panels.Add("5.1.11", "pn_5_1.pn_5_1_11"); 
			
			 
			_panels.Add("5.1.12", "pn_5_1.pn_5_1_12"); 
			 
			 
			_panels.Add("5.1.13", "pn_5_1.pn_5_1_13"); 
			 
			 
			
			_panels.Add("5.1.14", "pn_5_1.pn_5_1_14"); 
			_panels.Add("5.1.15", "pn_5_1.pn_5_1_15"); 
			 
			_panels.Add("5.1.16", "pn_5_1.pn_5_1_16"); 
			 
			_panels.Add("5.1.17", "pn_base"); 
			 
			_panels.Add("5.1.18", "pn_5_1.pn_5_1_18"); 
			 
			 
			_panels.Add("5.1.19", "pn_5_1.pn_5_1_19"); 
			 
			_panels.Add("5.1.20", "pn_base"); 
			 
			 
			_panels.Add("5.1.21", "pn_5_1.pn_5_1_21"); 
			 
			 
			 
			 
			_panels.Add("5.2.1", "pn_5_2.pn_5_2_1"); 

			 
			// Every key from 5.3.1 to 5.3.13 maps to pn_base.
			_panels.Add("5.3.1", "pn_base"); 
			 
			_panels.Add("5.3.2", "pn_base"); 
			 
			_panels.Add("5.3.3", "pn_base"); 
			 
			_panels.Add("5.3.4", "pn_base"); 
			 
			_panels.Add("5.3.5", "pn_base"); 
			 
			_panels.Add("5.3.6", "pn_base"); 
			 
			_panels.Add("5.3.7", "pn_base"); 
			 
			_panels.Add("5.3.8", "pn_base"); 
			 
			_panels.Add("5.3.9", "pn_base"); 
			 
			_panels.Add("5.3.10", "pn_base"); 
			 
			_panels.Add("5.3.11", "pn_base"); 
			 
			_panels.Add("5.3.12", "pn_base"); 
			 
			_panels.Add("5.3.13", "pn_base"); 
			 
			 
			_panels.Add("5.4.1", "pn_5_4.pn_5_4_1"); 
			 
			 
			_panels.Add("5.4.2", "pn_5_4.pn_5_4_2"); 
			 	 
			 
			_panels.Add("5.4.3", "pn_5_4.pn_5_4_3"); 
			 
			_panels.Add("5.4.4", "pn_5_4.pn_5_4_4"); 
			 
			
			_panels.Add("5.4.5", "pn_base"); 
			 
			_panels.Add("5.4.6", "pn_base"); 
			 
			_panels.Add("5.4.7", "pn_5_4.pn_5_4_7"); 
			 
			_panels.Add("5.4.8", "pn_5_4.pn_5_4_8"); 
			 
			 
			// Sections 5.5.1 to 5.5.8 use pn_base; only 5.5.9 has its own panel.
			_panels.Add("5.5.1", "pn_base"); 
			
			_panels.Add("5.5.2", "pn_base");
			 
			 
			_panels.Add("5.5.3", "pn_base");  
			
			
			_panels.Add("5.5.4", "pn_base"); 
			 
			 
			_panels.Add("5.5.5", "pn_base"); 
			 
			
			_panels.Add("5.5.6", "pn_base"); 
			 
			 
			_panels.Add("5.5.7", "pn_base"); 
			 
			 
			_panels.Add("5.5.8", "pn_base"); 
			 
			 
			_panels.Add("5.5.9", "pn_5_5.pn_5_5_9"); 
			
			// Every key from 5.6.1 to 5.6.14 maps to pn_base.
			_panels.Add("5.6.1", "pn_base"); 
			
			 
			_panels.Add("5.6.2", "pn_base"); 
			
			 
			_panels.Add("5.6.3", "pn_base"); 
			 
			_panels.Add("5.6.4", "pn_base"); 
			 
			
			_panels.Add("5.6.5", "pn_base");  
			
			
			_panels.Add("5.6.6", "pn_base"); 
			
			 
			_panels.Add("5.6.7", "pn_base"); 
			
			 
			_panels.Add("5.6.8", "pn_base"); 
			
			 
			_panels.Add("5.6.9", "pn_base"); 
			 
			_panels.Add("5.6.10", "pn_base"); 
			
			_panels.Add("5.6.11", "pn_base"); 
			 
			_panels.Add("5.6.12", "pn_base");  
			
			_panels.Add("5.6.13", "pn_base"); 
			
			 
			_panels.Add("5.6.14", "pn_base");  
			
			 
			_panels.Add("5.7.1", "pn_5_7.pn_5_7_1");  
			
			 
			_panels.Add("5.7.2", "pn_5_7.pn_5_7_2"); 
			 
			_panels.Add("5.7.3", "pn_5_7.pn_5_7_3"); 
			 
			_panels.Add("5.7.4", "pn_5_7.pn_5_7_4"); 
			 
			_panels.Add("5.7.5", "pn_5_7.pn_5_7_5"); 
			 
			_panels.Add("5.7.6", "pn_5_7.pn_5_7_6"); 
			 
			_panels.Add("5.7.7", "pn_5_7.pn_5_7_7"); 
			_panels.Add("5.8.1", "pn_5_8.pn_5_8_1"); 
			 
			_panels.Add("5.8.2", "pn_5_8.pn_5_8_2"); 
			 
			_panels.Add("5.8.3", "pn_5_8.pn_5_8_3"); 
			
			_panels.Add("5.8.4", "pn_5_8.pn_5_8_4"); 
			
			_panels.Add("5.8.5", "pn_5_8.pn_5_8_5");  
			
			 
			_panels.Add("5.8.6", "pn_5_8.pn_5_8_6"); 
			_panels.Add("5.8.7", "pn_5_8.pn_5_8_7"); 
			
			 
			_panels.Add("5.8.8", "pn_5_8.pn_5_8_8");  
			
			_panels.Add("5.8.9", "pn_5_8.pn_5_8_9");  
			_panels.Add("6.1.1", "pn_base"); 
			
			_panels.Add("6.1.2", "pn_6_1.pn_6_1_2");  
			
			 
			// The last group, 7.1, has dedicated panels for all three of its keys.
			_panels.Add("7.1.1", "pn_7_1.pn_7_1_1"); 
			 
			 
			_panels.Add("7.1.2", "pn_7_1.pn_7_1_2"); 
			 
			_panels.Add("7.1.3", "pn_7_1.pn_7_1_3"); 
			
		}
		
		
        /// <summary>
        /// The version passed here fixes the table for the life of the instance. Switching versions
        /// needs a new PanelPool.
        /// </summary>
        public PanelPool(int nipca_version) {
            _buildPanelPool(nipca_version);
        }

        /// <summary>
        /// Returns the name relative to Rennonor.panel, such as "pn_3_1.pn_3_1_6", or null if the
        /// section was never added.
        /// </summary>
        public string getPanelName(string sectionIndex) {
            return _panels.Get(sectionIndex);
        }

        /// <summary>
        /// Builds the fully qualified type name, for example "3.1.6" gives
        /// "Rennonor.panel.pn_3_1.pn_3_1_6". A null or empty lookup result is returned unchanged
        /// rather than prefixed, so callers must check for it.
        /// </summary>
        public string getPanelClassName(string sectionIndex) {
            // For "3.1.3" this yields "pn_base", which then becomes "Rennonor.panel.pn_base".
            string classname = getPanelName(sectionIndex);

            // Without this check a missing section would yield the bare prefix "Rennonor.panel."
            // instead of null.
            if (!string.IsNullOrEmpty(classname)) {
                classname = string.Format("Rennonor.panel.{0}", classname);
            }

            return classname;
        }
    }
}
