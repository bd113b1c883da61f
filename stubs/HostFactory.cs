// Stands in for what IIS gives and Mono's WCF lacks: an HttpContext on the operation's thread,
// so that HostingEnvironment.MapPath maps "~/" to the application folder.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web;
using System.Web.Hosting;

namespace Stubs
{
    public class HostFactory : ServiceHostFactory, IServiceBehavior, IDispatchMessageInspector
    {
        // The overload that Mono calls, and leaves unimplemented in its own factory.
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            var host = new ServiceHost(System.Web.Compilation.BuildManager.GetType(constructorString, true), baseAddresses);
            host.Description.Behaviors.Add(this);
            return host;
        }

        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            foreach (ChannelDispatcher channel in host.ChannelDispatchers)
                foreach (var endpoint in channel.Endpoints)
                    endpoint.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }

        public void Validate(ServiceDescription description, ServiceHostBase host) { }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext context) =>
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", System.IO.TextWriter.Null));

        public void BeforeSendReply(ref Message reply, object state) => HttpContext.Current = null;
    }
}
