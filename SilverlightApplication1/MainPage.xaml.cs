/*
 * Binds the page to a view model that pages MyObject entities from the domain service into a
 * virtual collection view. Data, Query and Context are each created on first read. The first read
 * of Data requests the first LoadSize items, and the view's ItemsLoading event requests further
 * ranges as they are needed. Each request is a Skip/Take load that also asks for the total count,
 * so the view's virtual size can follow the server total before the entities are placed at their
 * start index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ServiceModel.DomainServices.Client.ApplicationServices;

using SilverlightApplication1.Web;
using System.ServiceModel.DomainServices.Client;
using Telerik.Windows.Data;

namespace SilverlightApplication1
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            // Nothing loads yet; the lazy getters run when bindings first read Data.
            this.DataContext = new MyDataContext();
        }
    }

    public class MyDataContext
    {
        private DomainService1 _Context;
        private EntityQuery<MyObject> _Query;
        private VirtualQueryableCollectionView _Data;

        public DomainService1 Context
        {
            get
            {
                // Every load uses this one context, so entities from all pages accumulate in its
                // MyObjects set.
                if (_Context == null)
                {
                    _Context = new DomainService1();
                }
                return _Context;
            }
        }

        public EntityQuery<MyObject> Query
        {
            get
            {
                if (_Query == null)
                {
                    _Query = this.Context.GetDataQuery();
                    // Asking for the total count makes each load report TotalEntityCount, which
                    // sizes the virtual view.
                    _Query.IncludeTotalCount = true;
                }
                return _Query;
            }
        }

        public VirtualQueryableCollectionView Data
        {
            get
            {
                if (_Data == null)
                {
                    _Data = new VirtualQueryableCollectionView();
                    _Data.ItemsLoading += (s, e) => { LoadItems(e.StartIndex, e.ItemCount); };
                    _Data.LoadSize = 10;
                    // With LoadSize 10, this requests items 0 to 9 at once.
                    LoadItems(0, _Data.LoadSize);
                }
                return _Data;
            }
        }

        private void LoadItems(int startIndex, int itemCount)
        {
            // Skip and Take build a new query from the shared Query each time; for example,
            // startIndex 20 and itemCount 10 fetch positions 20 to 29.
            Context.Load(Query.Skip(startIndex).Take(itemCount)).Completed += (sender, args) =>
            {
                LoadOperation lo = (LoadOperation)sender;
                // A value of -1 means no total was returned, and an unchanged total is not
                // assigned again.
                if (lo.TotalEntityCount != -1 && lo.TotalEntityCount != _Data.VirtualItemCount)
                {
                    // total item count must be changed first
                    _Data.VirtualItemCount = lo.TotalEntityCount;
                }

                // The entities go into the view starting at startIndex. _Data already exists here,
                // because loads start only from the Data getter or its event.
                _Data.Load(startIndex, lo.Entities);
            };
        }
    }
}
