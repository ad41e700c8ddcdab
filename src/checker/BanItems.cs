/*
 * Parses a colon-separated string into one BanItem per segment, keeping the raw text in
 * BanItemsStr, and reports whether all of them pass their own check.
 */
using Rennonor.controller;
using Rennonor.Utilities;
using System;
using System.Windows.Forms;

namespace Rennonor.checker {
    public class BanItems {
        public String BanItemsStr;
        public BanItem[] Items;
        public BanItems(String banItems) {
            BanItemsStr = banItems;
            String[] itemStr = banItems.Split(':');
            if (itemStr.Length == 0) {
                return;
            }
            Items = new BanItem[itemStr.Length];
            for (Int32 i = 0; i < itemStr.Length; i++) {
                Items[i] = new BanItem(itemStr[i]);
            }
        }
        /// <summary>
        /// Stops at the first BanItem whose CheckItem fails and returns false; true means every
        /// segment passed.
        /// </summary>
        public Boolean CheckItems() {
            foreach (var item in Items) {
                if (!item.CheckItem()) {
                    return false;
                }
            }
            return true;
        }
    }
}
