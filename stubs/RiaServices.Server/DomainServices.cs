// Stand-in for WCF RIA Services' server and hosting (System.ServiceModel.DomainServices.Server and .Hosting),
// which no registry serves: a domain service, and the HTTP module that serves its query operations as JSON.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Compilation;
using System.Web.Script.Serialization;

namespace System.ServiceModel.DomainServices.Server
{
    public abstract class DomainService
    {
        protected internal virtual int Count<T>(IQueryable<T> query)
        {
            return query.Count();
        }
    }
}

namespace System.ServiceModel.DomainServices.Hosting
{
    using System.ServiceModel.DomainServices.Server;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }

    // Answers GET /<Namespace-With-Dashes>-<Type>.svc/binary/<QueryOperation>?$skip=&$take=&$includeTotalCount=
    public sealed class DomainServiceHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += (sender, e) => Serve(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        static void Serve(HttpContext context)
        {
            var path = Regex.Match(context.Request.Path, @"^/([\w-]+)\.svc/binary/(\w+)$");
            if (!path.Success)
            {
                return;
            }
            var type = BuildManager.GetType(path.Groups[1].Value.Replace('-', '.'), false);
            var operation = type != null && type.IsDefined(typeof(EnableClientAccessAttribute), false) && typeof(DomainService).IsAssignableFrom(type)
                ? type.GetMethod(path.Groups[2].Value, Type.EmptyTypes) : null;
            if (operation == null || !typeof(IQueryable).IsAssignableFrom(operation.ReturnType))
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                // The service is made with its parameterless constructor and never initialized,
                // whereas RIA Services' hosting creates it through DomainService.Factory and
                // initializes it with a context.
                var service = (DomainService)Activator.CreateInstance(type);
                var query = (IQueryable)operation.Invoke(service, null);
                var result = typeof(DomainServiceHttpModule).GetMethod("Query", BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(query.ElementType).Invoke(null, new object[] { service, query, context.Request });
                context.Response.ContentType = "application/json";
                // The result goes out as JSON through JavaScriptSerializer, whereas RIA Services'
                // /binary/ endpoint answers in a binary message encoding.
                context.Response.Write(new JavaScriptSerializer().Serialize(result));
            }
            context.ApplicationInstance.CompleteRequest();
        }

        static object Query<T>(DomainService service, IQueryable<T> query, HttpRequest request)
        {
            var totalCount = request.QueryString["$includeTotalCount"] == "True" ? service.Count(query) : -1;
            query = query.Skip(int.TryParse(request.QueryString["$skip"], out var skip) ? skip : 0);
            return new { TotalCount = totalCount, RootResults = int.TryParse(request.QueryString["$take"], out var take) ? query.Take(take) : query };
        }
    }
}
