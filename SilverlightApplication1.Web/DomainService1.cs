/*
 * Serves clients a generated set of objects with IDs from 0 to count minus one, and reports count
 * as the total whatever query is passed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel.DomainServices.Hosting;
using System.ServiceModel.DomainServices.Server;

namespace SilverlightApplication1.Web
{
    [EnableClientAccess()]
    public class DomainService1 : DomainService
    {
        public IQueryable<MyObject> GetData()
        {
            // With count at 100000, IDs run 0 to 99999.
            return Enumerable.Range(0, count).Select(i => new MyObject() { ID = i }).AsQueryable<MyObject>();
        }

        protected override int Count<T>(IQueryable<T> query)
        {
            return count;
        }   

        int count=100000;
    }

    public class MyObject
    {
        [Key]
        public int ID { get; set; }
    }
}
