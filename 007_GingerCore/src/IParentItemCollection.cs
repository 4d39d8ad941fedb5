using System;
using System.Collections.Generic;

namespace GingerCore
{
    /// <summary>
    /// Items in a tree, shown as the list of open items that match the filter text.
    /// </summary>
    public interface IParentItemCollection
    {
        IList<IGingerItem> OutputList { get; }

        event EventHandler OutputBeginUpdate;

        event EventHandler OutputEndUpdate;

        bool IsExpanded(object itemID);

        void Expand(object itemID);

        void Collapse(object itemID);

        /// <summary>
        /// Rebuilds OutputList for the filter text between OutputBeginUpdate and OutputEndUpdate.
        /// </summary>
        void ResetOutput(string filterText);
    }
}
