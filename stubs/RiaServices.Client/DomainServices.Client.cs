// Stand-in for WCF RIA Services' client (System.ServiceModel.DomainServices.Client), which no registry serves:
// a domain context whose queries go to the web part's domain service and whose results merge into its entity sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows;

namespace System.ServiceModel.DomainServices.Client
{
    public abstract class DomainContext
    {
        readonly DomainClient domainClient;
        EntityContainer entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
        }

        public EntityContainer EntityContainer
        {
            get { return entityContainer ?? (entityContainer = CreateEntityContainer()); }
        }

        protected abstract EntityContainer CreateEntityContainer();

        // The query operations here take no parameters, so there is nothing to validate.
        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
        }

        /// <summary>
        /// The parameters and the two flags are dropped in this stub, whereas RIA Services'
        /// CreateQuery keeps them in the query it returns.
        /// </summary>
        protected EntityQuery<T> CreateQuery<T>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where T : Entity
        {
            return new EntityQuery<T>(queryName);
        }

        // Loads at once; the operation that it returns has completed.
        public LoadOperation Load<T>(EntityQuery<T> query) where T : Entity
        {
            var result = domainClient.Query(query);
            var entitySet = EntityContainer.GetEntitySet<T>();
            return new LoadOperation(result.RootResults.Select(entitySet.Attach).ToList(), result.TotalCount);
        }
    }

    public abstract class DomainClient
    {
        internal abstract QueryResult<T> Query<T>(EntityQuery<T> query) where T : Entity;
    }

    public sealed class WebDomainClient<TContract> : DomainClient where TContract : class
    {
        readonly Uri serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            this.serviceUri = serviceUri;
        }

        // A relative service address is resolved against the address that the application was started from.
        internal override QueryResult<T> Query<T>(EntityQuery<T> query)
        {
            // This stub sends the request synchronously and reads the reply as JSON, whereas RIA
            // Services' WebDomainClient works asynchronously and its /binary/ endpoint uses a
            // binary message encoding.
            var address = new Uri(Application.Current.Host.Source, serviceUri) + "/binary/" + query.QueryName
                + "?$skip=" + query.SkipCount + "&$take=" + query.TakeCount + "&$includeTotalCount=" + query.IncludeTotalCount;
            using (var response = WebRequest.Create(address).GetResponse())
            {
                return (QueryResult<T>)new DataContractJsonSerializer(typeof(QueryResult<T>)).ReadObject(response.GetResponseStream());
            }
        }
    }

    public sealed class EntityQuery<T> where T : Entity
    {
        internal EntityQuery(string queryName)
        {
            QueryName = queryName;
        }

        internal string QueryName { get; }

        internal int? SkipCount { get; set; }

        internal int? TakeCount { get; set; }

        public bool IncludeTotalCount { get; set; }

        internal EntityQuery<T> Copy()
        {
            return (EntityQuery<T>)MemberwiseClone();
        }
    }

    public static class EntityQueryable
    {
        public static EntityQuery<T> Skip<T>(this EntityQuery<T> source, int count) where T : Entity
        {
            var query = source.Copy();
            query.SkipCount = count;
            return query;
        }

        public static EntityQuery<T> Take<T>(this EntityQuery<T> source, int count) where T : Entity
        {
            var query = source.Copy();
            query.TakeCount = count;
            return query;
        }
    }

    public sealed class LoadOperation
    {
        internal LoadOperation(IEnumerable<Entity> entities, int totalEntityCount)
        {
            Entities = entities;
            TotalEntityCount = totalEntityCount;
        }

        public IEnumerable<Entity> Entities { get; }

        public int TotalEntityCount { get; }

        // The operation has completed: a handler runs as it is added.
        public event EventHandler Completed
        {
            add { value(this, EventArgs.Empty); }
            remove { }
        }
    }

    [DataContract]
    public sealed class QueryResult<T>
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public IEnumerable<T> RootResults { get; set; }
    }

    public abstract class EntityContainer
    {
        readonly Dictionary<Type, object> entitySets = new Dictionary<Type, object>();

        /// <summary>
        /// The supported operations are ignored here, whereas RIA Services uses them to allow or
        /// refuse adding, editing and removing entities in the set.
        /// </summary>
        protected void CreateEntitySet<T>(EntitySetOperations supportedOperations) where T : Entity
        {
            entitySets[typeof(T)] = new EntitySet<T>();
        }

        public EntitySet<T> GetEntitySet<T>() where T : Entity
        {
            return (EntitySet<T>)entitySets[typeof(T)];
        }
    }

    // The loaded entities, one for each identity.
    public sealed class EntitySet<T> : IEnumerable<T> where T : Entity
    {
        readonly Dictionary<object, T> entities = new Dictionary<object, T>();

        internal T Attach(T entity)
        {
            return entities.TryGetValue(entity.GetIdentity(), out var loaded) ? loaded : entities[entity.GetIdentity()] = entity;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return entities.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public enum EntitySetOperations
    {
        None
    }

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract object GetIdentity();

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void ValidateProperty(string propertyName, object value)
        {
            Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
        }
    }

    public sealed class ChangeSetEntry
    {
    }

    public sealed class DomainServiceFault
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
    public abstract class WebContextBase
    {
        protected WebContextBase()
        {
            Current = this;
        }

        public static WebContextBase Current { get; private set; }
    }
}
