/*
 * Hosts a WCF REST service: GET Add/{n1}/{n2} answers with a fixed JSON record, and POST Call
 * takes a CallData body that is logged and handed to one static callback. Callers register that
 * callback with registerCallBack and start hosting with startService. Requests that arrive before
 * registration are only logged. Under Mono, each endpoint binding is replaced by
 * CallEncodingBindingElement.of before the host opens.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Runtime.Serialization;
using System.Reflection;
using log4net;
using log4net.Config;
using System.ComponentModel;
using AlsaVo;


namespace ZalmeTro
{
    [ServiceContract]
    public interface ICall
    {
        [OperationContract]
        [WebGet(UriTemplate = "Add/{n1}/{n2}", ResponseFormat = WebMessageFormat.Json)]
        CallData Add(string n1, string n2);

        [OperationContract]
        [WebInvoke(UriTemplate = "Call", Method = "POST")]
        void CallAction(CallData call);
    }

    [DataContract]
    public class CallData
    {
        [DataMember]
        public string action;

        [DataMember]
        public string data1;

        [DataMember]
        public string data2;
    }

    public interface IRestServerCallback
    {
        void CallActionCb(CallData call);
    }

    public class CallService : ICall
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Shared by every service instance WCF creates; while it is null, POSTed calls are logged
        /// but not forwarded.
        /// </summary>
        public static IRestServerCallback restServerCb = null;

        public CallData Add(string n1, string n2)
        {
            Console.WriteLine("Received Add({0},{1})", n1, n2);
            Console.WriteLine("Return: {0}", 0);

            // The inputs reach only the console, so every request gets the same record.
            return new CallData { action = "ID1", data1 = "ALEX", data2 = "44" } ;
        }

        public void CallAction(CallData call)
        {
            // The variable's value is prefixed directly to the file name with no separator added,
            // so it must end with one; the INI is reread on every request.
            IniFile ini = new IniFile(Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
            int maskNumber;
            // A missing or non-numeric value leaves maskNumber at 0, so only an explicit 1 keeps
            // data1 and data2 out of the console and log output.
            int.TryParse(ini.IniReadValue("INIT", "maskExternalCallNumber", ""), out maskNumber);
            if(maskNumber != 1)
            {
                Console.WriteLine("Received CallAction ({0},{1}, {2})", 
                        call.action, call.data1, call.data2);
                log.Info("Received CallAction " + call.action +" " +  call.data1 + " "  + call.data2);
            }
            else
             {
                Console.WriteLine("Received CallAction ({0})",
                     call.action);
                log.Info("Received CallAction " + call.action);
            }
            // The callback runs synchronously after logging, so the POST completes only when it
            // returns.
            if (restServerCb != null)
                restServerCb.CallActionCb(call);
        }

        public static void registerCallBack(IRestServerCallback cb)
        {
            log.Info("## registerCallBack ## ");
            restServerCb = cb;
        }

        public static void startService()
        {
            ServiceHost sh = new ServiceHost(typeof(CallService));
            // The binding swap happens only when the Mono runtime type is present, and it must
            // precede Open.
            if (Type.GetType("Mono.Runtime") != null)
                foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in sh.Description.Endpoints)
                    endpoint.Binding = CallEncodingBindingElement.of(endpoint.Binding);

            for (int i = 0; i < sh.Description.Endpoints.Count; i++)
            {
                log.Info("start REST service at base address :" +  sh.Description.Endpoints[i].Address.Uri);
               
            }

            try
            {
                sh.Open();
                Console.WriteLine("The service is ready.");
                log.Info("The service is ready.");
            }
            catch (CommunicationException ex)
            {
                // CommunicationException derives from SystemException, so it is caught first; both
                // handlers abort the host and return without rethrowing.
                Console.WriteLine("An exception occurred: {0}", ex.Message);
                log.Error("start REST serviceerror " + ex.Message);
                sh.Abort();
            }
            catch (System.SystemException ex)
            {
                Console.WriteLine("An exception occurred: {0}", ex.Message);
                Console.WriteLine("Service not started");
                // Exceptions outside SystemException are not caught and reach the caller of
                // startService.
                log.Error("start REST service error " + ex.Message);
                log.Error("Service not started");
                sh.Abort();
            }
        }
    }
}
