using System.ServiceModel;

namespace RMSCOMSERVICE
{
    /// <summary>
    /// Client proxy of the RMS server's WcfRmsService.IRmsService; the endpoint comes from the
    /// named &lt;client&gt; entry of the exe config.
    /// </summary>
    public class RmsServiceClient : ClientBase<WcfRmsService.IRmsService>
    {
        public RmsServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public bool UpdateDeposit(string Client, double amt)
        {
            return Channel.UpdateDeposit(Client, amt);
        }

        public bool UpdateDemat(string demat)
        {
            return Channel.UpdateDemat(demat);
        }
    }
}
