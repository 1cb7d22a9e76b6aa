// Stand-in for Telerik's RadControls for Silverlight (Telerik.Windows.Data, Telerik.Windows.Controls.GridView),
// which no registry serves: a virtual collection view that asks for its rows as they are read, and a grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Telerik.Windows.Data
{
    // A list of VirtualItemCount rows; reading one that is not loaded raises ItemsLoading for up to LoadSize rows from it.
    public class VirtualQueryableCollectionView : IReadOnlyList<object>
    {
        readonly Dictionary<int, object> rows = new Dictionary<int, object>();

        public event EventHandler<VirtualQueryableCollectionViewItemsLoadingEventArgs> ItemsLoading;

        public int LoadSize { get; set; }

        public int VirtualItemCount { get; set; }

        public int Count
        {
            get { return VirtualItemCount; }
        }

        public object this[int index]
        {
            get
            {
                if (!rows.ContainsKey(index))
                {
                    ItemsLoading?.Invoke(this, new VirtualQueryableCollectionViewItemsLoadingEventArgs(index, Math.Min(LoadSize, VirtualItemCount - index)));
                }
                rows.TryGetValue(index, out var row);
                return row;
            }
        }

        public void Load(int startIndex, IEnumerable items)
        {
            foreach (var item in items)
            {
                rows[startIndex++] = item;
            }
        }

        public IEnumerator<object> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class VirtualQueryableCollectionViewItemsLoadingEventArgs : EventArgs
    {
        internal VirtualQueryableCollectionViewItemsLoadingEventArgs(int startIndex, int itemCount)
        {
            StartIndex = startIndex;
            ItemCount = itemCount;
        }

        public int StartIndex { get; }

        public int ItemCount { get; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadGridView : ItemsControl
    {
    }
}
