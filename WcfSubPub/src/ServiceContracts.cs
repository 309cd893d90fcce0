/*
 * Duplex contracts: clients call IAlertService over a required session and implement
 * IAlertContract to receive messages the service pushes back.
 */
namespace WcfSubPub
{
    using System.ServiceModel;

    public interface IAlertContract
    {
        /// <summary>
        /// One-way, so the service sends without waiting for the client's reply.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AlertChange(RmsMessage rmsm);
    }//end contract

    [ServiceContract(CallbackContract = typeof(IAlertContract), SessionMode = SessionMode.Required)]
   public interface IAlertService
    {

        [OperationContract(IsOneWay = false, IsInitiating = true)]
        void Subscribe(RmsSubscriber rmss);

        [OperationContract(IsOneWay = false, IsInitiating = true)]
        void Unsubscribe(RmsSubscriber rmss);

        [OperationContract(IsOneWay = false)]
        void PublishAlertChange(RmsMessage rmsm);
    }//end contract

}//namespace
