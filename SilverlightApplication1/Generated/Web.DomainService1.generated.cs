namespace SilverlightApplication1.Web
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.DomainServices.Client;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;
    using System.ServiceModel.Web;
    using System.Windows;

    /// <summary>
    /// Service providing access to the domain services defined in Web/DomainService1.cs.
    /// </summary>
    public sealed partial class DomainService1 : DomainContext
    {
        #region Extensibility Method Definitions

        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        public DomainService1() : 
                this((new WebDomainClient<DomainService1.IDomainService1Contract>(new System.Uri("SilverlightApplication1-Web-DomainService1.svc", System.UriKind.Relative))))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        /// <param name="serviceUri">The URI of the service.</param>
        public DomainService1(System.Uri serviceUri) : 
                this((new WebDomainClient<DomainService1.IDomainService1Contract>(serviceUri)))
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DomainService1"/> class.
        /// </summary>
        /// <param name="domainClient">The DomainClient instance to use for this DomainContext.</param>
        public DomainService1(DomainClient domainClient) : 
                base(domainClient)
        {
            // Runs after the base constructor has stored the domain client. If no part implements
            // OnCreated, this call does nothing.
            this.OnCreated();
        }
        
        /// <summary>
        /// Gets the set of <see cref="MyObject"/> entity instances that have been loaded into this
        /// DomainContext.
        /// </summary>
        public EntitySet<MyObject> MyObjects
        {
            get
            {
                // Every load through this context puts its MyObject entities into this one set, so
                // it accumulates results across queries.
                return this.EntityContainer.GetEntitySet<MyObject>();
            }
        }
        
        /// <summary>
        /// Creates a new <see cref="EntityQuery{T}"/> representing a query for the <see cref="MyObject"/>
        /// data type.
        /// </summary>
        public EntityQuery<MyObject> GetDataQuery()
        {
            // Checks "GetDataQuery" with no parameters before any query is built.
            this.ValidateMethod("GetDataQuery", null);
            // No parameters, no side effects, composable. The composable flag is what lets callers
            // append Skip and Take, as MyDataContext does.
            return this.CreateQuery<MyObject>("GetData", null, false, true);
        }
        
        /// <summary>
        /// Creates and returns a new <see cref="EntityContainer"/> that can be used
        /// to add and remove entities during change-tracking.
        /// </summary>
        /// <returns>An <see cref="EntityContainer"/> that can be used during change-tracking.</returns>
        protected override EntityContainer CreateEntityContainer()
        {
            // The base class calls this to get its container, and the typed container is what
            // makes the MyObject set exist.
            return new DomainService1EntityContainer();
        }
        
        /// <summary>
        /// Service contract definition containing the service operations defined
        /// in Web/DomainService1.cs.
        /// </summary>
        [System.ServiceModel.ServiceContractAttribute()]
        public interface IDomainService1Contract
        {
            
            /// <summary>
            /// Begins the process of invoking the service operation 'GetData'
            /// which is retrieving data.
            /// </summary>
            /// <param name="callback">An optional <see cref="AsyncCallback"/> delegate.</param>
            /// <param name="asyncState">An optional state object.</param>
            /// <returns>An <see cref="IAsyncResult"/> that can be used to guarantee service request/response association.</returns>
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DomainService1/GetData", ReplyAction="http://tempuri.org/DomainService1/GetDataResponse")]
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/DomainService1/GetDataDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.Web.WebGetAttribute()]
            System.IAsyncResult BeginGetData(System.AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes the process of invoking the service operation 'GetData'
            /// which is retrieving data.
            /// </summary>
            /// <param name="result">The <see cref="IAsyncResult"/> that was returned by the call to <see cref="IDomainService1Contract.BeginGetData"/>.</param>
            /// <returns>A <see cref="QueryResult{T}"/> containing the results of the service operation invocation.</returns>
            QueryResult<MyObject> EndGetData(System.IAsyncResult result);
            
            /// <summary>
            /// Begins the process of invoking the service operation 'SubmitChanges'
            /// which is updating data.
            /// </summary>
            /// <param name="changeSet">The ChangeSet to be submitted to the service.</param>
            /// <param name="callback">An optional <see cref="AsyncCallback"/> delegate.</param>
            /// <param name="asyncState">An optional state object.</param>
            /// <returns>An <see cref="IAsyncResult"/> that can be used to guarantee service request/response association.</returns>
            [System.ServiceModel.FaultContractAttribute(typeof(DomainServiceFault), Action="http://tempuri.org/DomainService1/SubmitChangesDomainServiceFault", Name="DomainServiceFault", Namespace="DomainServices")]
            [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/DomainService1/SubmitChanges", ReplyAction="http://tempuri.org/DomainService1/SubmitChangesResponse")]
            System.IAsyncResult BeginSubmitChanges(System.Collections.Generic.IEnumerable<ChangeSetEntry> changeSet, System.AsyncCallback callback, object asyncState);
            
            /// <summary>
            /// Completes the process of invoking the service operation 'SubmitChanges'
            /// which is updating data.
            /// </summary>
            /// <param name="result">The <see cref="IAsyncResult"/> that was returned by the call to <see cref="IDomainService1Contract.BeginSubmitChanges"/>.</param>
            /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="ChangeSetEntry"/>
            /// objects containing the results of the service operation invocation.</returns>
            System.Collections.Generic.IEnumerable<ChangeSetEntry> EndSubmitChanges(System.IAsyncResult result);
        }
        
        /// <summary>
        /// Strongly-typed entity container representing the collection of operations
        /// and entity sets exposed by the domain service.
        /// </summary>
        internal sealed class DomainService1EntityContainer : EntityContainer
        {
            public DomainService1EntityContainer()
            {
                // With EntitySetOperations.None the client may not add, edit or remove MyObject
                // entities; the set only holds loaded data.
                this.CreateEntitySet<MyObject>(EntitySetOperations.None);
            }
        }
    }
    
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/SilverlightApplication1.Web")]
    public sealed partial class MyObject : Entity
    {
        /// <summary>
        /// Defaults to 0 until set or deserialized.
        /// </summary>
        private int _id;

        #region Extensibility Method Definitions
        
        /// <summary>
        /// This method is invoked from the constructor once initialization is complete and
        /// can be used for further object setup.
        /// </summary>
        partial void OnCreated();
        
        /// <summary>
        /// This method is invoked from the set accessor of the ID property.
        /// </summary>
        /// <param name="value">The new property value.</param>
        partial void OnIDChanging(int value);
        
        /// <summary>
        /// This method is invoked after the value of the ID property has changed.
        /// </summary>
        partial void OnIDChanged();
        
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref='MyObject'/> class.
        /// </summary>
        public MyObject()
        {
            this.OnCreated();
        }
        
        /// <summary>
        /// ID is the entity key. It can only hold an initial value and is not editable after that.
        /// Its original value is sent back with submitted changes.
        /// </summary>
        [Key()]
        [DataMember()]
        [Editable(false, AllowInitialValue=true)]
        [RoundtripOriginal()]
        public int ID
        {
            get
            {
                return this._id;
            }
            set
            {
                // Setting the same value skips validation, notification and both partial hooks.
                if ((this._id != value))
                {
                    // The hook sees the new value while _id still holds the old one.
                    this.OnIDChanging(value);
                    // Validation runs against the incoming value before the field is written, so
                    // if it throws, _id keeps its old value.
                    this.ValidateProperty("ID", value);
                    this._id = value;
                    // Raised only after the field holds the new value, so listeners read the
                    // updated ID.
                    this.RaisePropertyChanged("ID");
                    this.OnIDChanged();
                }
            }
        }
        
        /// <summary>
        /// Computes a value from the key properties of this object that uniquely
        /// identifies this entity instance.  This value will be used to store and
        /// retrieve this entity from a hash table.
        /// </summary>
        public override object GetIdentity()
        {
            // Identity is the boxed ID, so two instances with the same ID map to the same entry.
            // Changing ID would change an attached entity's identity.
            return this._id;
        }
    }
}
