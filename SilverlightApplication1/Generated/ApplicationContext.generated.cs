namespace SilverlightApplication1
{
    using System.ServiceModel.DomainServices.Client.ApplicationServices;

    /// <summary>
    /// Provides access to the application services exposed by your domain services in the server project.
    /// Catching exceptions from generated application services is obsolete.
    /// Please use the Load Operation GetErrors method instead.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WebContext()
        {
        }

        /// <summary>
        /// Gets the current WebContext.
        /// </summary>
        public static new WebContext Current
        {
            get
            {
                // Null passes through the cast, but a current context of any other WebContextBase
                // type throws InvalidCastException here.
                return (WebContext)WebContextBase.Current;
            }
        }
    }
}
