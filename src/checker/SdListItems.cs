/*
 * Splits a colon-separated list into SdListItem entries and checks them together; CheckItems
 * returns false at the first entry that fails.
 */
using System;

namespace Rennonor.checker
{
    public class SdListItems
    {
        public string SdListItemsStr;
        public SdListItem[] Items;

        public SdListItems(string sdListItems)
        {
            this.SdListItemsStr = sdListItems;
            string[] sArray = sdListItems.Split(':');

            //check
            if (sArray.Length <= 0)
            {
                return;
            }
            else
            {
                // Split always returns at least one element, so Items is filled even for "", which
                // gives one entry that fails its check.
                Items = new SdListItem[sArray.Length];
                for (int i = 0; i < sArray.Length; i++)
                {
                    Items[i] = new SdListItem(sArray[i]);
                }
            }
        }

        public bool CheckItems()
        {
            foreach( SdListItem item in Items)
            {
                if(item.CheckItem() == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
